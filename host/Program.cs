// The start: plays the engine's part. It registers the game's scenes, puts the store on this machine (the
// billing plugin stand-in listing the game's products, the validation server stand-in under the code's server
// name; neither approves anything), loads the intro and runs frames near real time until the game idles (no
// new log line for IdleSeconds), quits, or reaches the frame cap (the first argument), printing the log as it
// goes. Two seconds after the map shows, the player taps the location in the middle of the screen; a second
// after the dialog's answers can be pressed, the player presses the first ("Yes"). At the end the host prints
// the wallet, then sends the application pause and prints the Java calls of the notification plugin.
using System.Linq;
using System.Threading;
using DRARITEC.UI;
using DRARITEC.Zenratia;
using DRARITEC.Zenratia.Purchasing;
using DRARITEC.Zenratia.UI;
using DRARITEC.Zenratia.UI.Dialog;
using GooglePlayBilling;
using PurchaseValidationServer;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        private const float FrameTime = 1f / 30f;
        private const float IdleSeconds = 8f;

        public static void Main(string[] args)
        {
            var frameCap = args.Length > 0 ? int.Parse(args[0]) : 30 * 60 * 5;
            using var validationServer = new ValidationServer();
            System.Environment.SetEnvironmentVariable(WWW.HostsSetting, "api.validation.example=" + validationServer.Address);
            BillingPlugin.Install();
            BillingPlugin.AddProduct(PurchaseManager.FullVersionProductId, "Full version", "All locations", 1.99m, "USD");
            SceneManager.Register("Intro", () => Object.Instantiate(Resources.Load<GameObject>("Intro/GameIntro")));
            SceneManager.Register("MainScene", () =>
            {
                // The scene's objects are made inactive and woken after the installer, which registers them.
                var objects = new[] { "UI/UIController", "ScenesSystem/ScenesSystem", "Audio/SoundController", "EntitySystem/Location",
                    "QuestSystem/QuestSystem", "UI/Dialog/DialogView", "Notifications/NotificationListener" }
                    .Select(InstantiateInactive).ToList();
                new GameObject("SceneInstaller").AddComponent<GameSceneInstaller>();
                objects.ForEach(o => o.SetActive(true));
            });
            // The lightmaps scenes hold only baked lighting.
            SceneManager.Register("LightmapsTown", () => { });
            SceneManager.Register("LightmapsIndustrial", () => { });
            var tapAt = float.PositiveInfinity;
            var mapShown = false;
            var pressAt = float.PositiveInfinity;
            DialogView dialog = null;
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                Debug.Log("Scene " + scene.name + " loaded");
                if (scene.name == "MainScene")
                    Object.FindObjectOfType<BaseUIController>().WindowOpened += w =>
                    {
                        Debug.Log("Window " + w.WindowId + " opened");
                        if (w is MapWindow && !mapShown)
                        {
                            mapShown = true;
                            tapAt = Time.time + 2f;
                        }
                    };
            };
            SceneManager.LoadScene("Intro");

            var logged = 0;
            var lastNews = 0f;
            while (!EngineDriver.QuitRequested && Time.frameCount < frameCap && Time.time - lastNews < IdleSeconds)
            {
                EngineDriver.Step(FrameTime);
                if (Time.time >= tapAt)
                {
                    tapAt = float.PositiveInfinity;
                    Tap(Object.FindObjectOfType<CarouselInteractionArea>(), new Vector2(Screen.width / 2f, Screen.height / 2f));
                    dialog = Object.FindObjectOfType<DialogView>();
                }
                var yes = dialog?.AnswerButtons[0];
                if (yes != null && yes.gameObject.activeInHierarchy && yes.Button.interactable && float.IsPositiveInfinity(pressAt))
                {
                    Debug.Log("On screen, " + dialog.CurrentDialogButton.name + " bubble: " + dialog.CurrentDialogButton.Text.text);
                    pressAt = Time.time + 1f;
                }
                if (Time.time >= pressAt)
                {
                    pressAt = float.NaN;
                    Debug.Log("Player presses the answer " + yes.Text.text);
                    yes.Button.onClick.Invoke();
                }
                Thread.Sleep((int)(FrameTime * 1000));
                if (EngineDriver.Log.Count != logged)
                {
                    logged = EngineDriver.Log.Count;
                    lastNews = Time.time;
                }
            }
            var wallet = ((UnityDI.Container)SceneObject.Builder).Resolve<UserState>().Wallet.Money;
            Debug.Log("Wallet: " + wallet.Coins + " coins, " + wallet.Ore + " ore");
            // The OS sends the game to the background and back; the notification plugin shows what it was asked.
            var calls = AndroidJavaObject.Calls.Count;
            EngineDriver.SendApplicationPause(true);
            EngineDriver.SendApplicationPause(false);
            foreach (var call in AndroidJavaObject.Calls.Skip(calls))
                Debug.Log("Java " + call.Method + "(" + string.Join(", ", call.Args) + ")");
            Debug.Log("Ran " + Time.frameCount + " frames, game time " + Time.time.ToString("F2") + " s");
        }

        /// <summary>The player's tap, as the event system hands it to the object under the finger.</summary>
        private static void Tap(CarouselInteractionArea area, Vector2 position)
        {
            Debug.Log("Player taps the map at " + position);
            var tap = new PointerEventData { position = position };
            area.OnPointerDown(tap);
            area.OnPointerUp(tap);
            area.OnPointerClick(tap);
        }

        private static GameObject InstantiateInactive(string prefabPath)
        {
            var prefab = Resources.Load<GameObject>(prefabPath);
            prefab.SetActive(false);
            var instance = Object.Instantiate(prefab);
            prefab.SetActive(true);
            return instance;
        }
    }
}
