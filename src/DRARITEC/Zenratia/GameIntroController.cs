/*
 * Plays two intro videos one after the other, then shows a loading screen and loads MainScene.
 * Awake uses the system language when no settings are saved, blanks the cinematic's texture and
 * starts a coroutine. After the end of the frame, that coroutine keeps this object, the subtitles
 * and the loading canvas alive across the scene load and hooks the players' end and error events.
 * The first video's end starts the second one with subtitles. The second video's end, an error in
 * either video, or a key or touch when a progress save exists all lead to OnCinematicIntroEnd,
 * which fills the slider and then loads the scene.
 */
using DG.Tweening;
using DRARITEC.Zenratia.Core.Saves;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityUi.Localization;

namespace DRARITEC.Zenratia
{
  public class GameIntroController : MonoBehaviour
  {
    [SerializeField] private GameObject _loadingCanvas;
    [SerializeField] private Slider _loadingSlider;
    [SerializeField] private GameObject _subTitles;
    private bool _isLoading;
    const string NextScene = "MainScene";
    const string ScreenOpenAnimationKey = "Open";


    /// <summary>
    /// Set only when a game progress save exists, and cleared in OnCinematicIntroEnd so a skip is
    /// handled once.
    /// </summary>
    private bool _skipIntropossibility;
    public MediaPlayerCtrl MooltIntro;
    public MediaPlayerCtrl CinematicIntro;

    public bool SkipIntroInEditor = true;

    private void Awake()
    {
      if (!PlayerPrefs.HasKey(SaveKey.SettingsState.ToString()))
        Localization.SetLanguage(Application.systemLanguage.ToString());

      var material = CinematicIntro?.gameObject.GetComponent<MeshRenderer>()?.material;
      if (material != null) material.mainTexture = Texture2D.blackTexture;

      StartCoroutine(StartIntro());
    }

    private IEnumerator StartIntro()
    {
      yield return new WaitForEndOfFrame();

      DontDestroyOnLoad(this);
      DontDestroyOnLoad(_subTitles);
      DontDestroyOnLoad(_loadingCanvas);

      _skipIntropossibility = PlayerPrefs.HasKey(SaveKey.GameProgressState.ToString());

      MooltIntro.OnEnd += OnMooltIntroEnd;
      MooltIntro.OnVideoError += OnVideoError;
      CinematicIntro.OnEnd += OnCinematicIntroEnd;
      CinematicIntro.OnVideoError += OnVideoError;

      StartMooltIntro();
    }


    private void Update()
    {
      // Skipping is checked only while the cinematic plays, so the first video cannot be skipped.
      if (_skipIntropossibility && CinematicIntro.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
        if (Input.anyKey || Input.touches.Any())
        {
          CinematicIntro.Stop();
          OnCinematicIntroEnd();
        }
    }


    private void StartMooltIntro()
    {
      MooltIntro.Play();
    }


    private void StartCinematicIntro()
    {
      CinematicIntro.Play();

      _subTitles.SetActive(true);
    }

    private void OnVideoError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra)
    {
      Debug.LogError($"[GameIntroController] {errorCode} ; {errorCodeExtra}");
      OnCinematicIntroEnd();
    }

    private void OnMooltIntroEnd()
    {
      MooltIntro.gameObject.SetActive(false);
      StartCinematicIntro();
    }

    private void OnCinematicIntroEnd()
    {
      _skipIntropossibility = false;

      MooltIntro.gameObject.SetActive(false);
      MooltIntro = null;
      CinematicIntro.gameObject.SetActive(false);
      CinematicIntro = null;

      _isLoading = true;
      DestroyImmediate(_subTitles.gameObject);
      _loadingCanvas.SetActive(true);

      _loadingCanvas.GetComponentInChildren<Animator>().SetBool(ScreenOpenAnimationKey, true);

      // The slider fills linearly to its maximum over 2 seconds, then LoadGame runs.
      _loadingSlider
        .DOValue(_loadingSlider.maxValue, 2)
        .OnComplete(LoadGame)
        .SetEase(Ease.Linear);
    }

    private void LoadGame()
    {
      SceneManager.LoadSceneAsync(NextScene);
      SceneManager.sceneLoaded += OnMainSceneLoaded;
    }

    private void OnMainSceneLoaded(Scene scene, LoadSceneMode mode)
    {
      _loadingCanvas.GetComponentInChildren<Animator>().SetBool(ScreenOpenAnimationKey, false);
      // Tweening a dummy value from 0 to 0 gives a 1-second delay for the close animation before
      // the canvas and this object are destroyed.
      DOTween.To(() => 0f, _ => { }, 0f, 1f)
        .OnComplete(() =>
          {
            DestroyImmediate(_loadingCanvas.gameObject);
            DestroyImmediate(gameObject);
          });
      // The handler removes itself, so it runs for only the first loaded scene.
      SceneManager.sceneLoaded -= OnMainSceneLoaded;
    }
  }
}
