/*
 * Manages an ordered stack of UI windows and popups created from prefabs. OpenWindow finds the
 * prefab path in the injected UiModel, loads the prefab from Resources, parents the copy under the
 * root and records it in _openedWindows, the list that every lookup, close, hide and block call
 * searches. Windows report back through the Report methods, which route to overridable On
 * handlers; these update the list and raise the public events. When VisibilityRules is on, each
 * open, close or unhide-all reruns DoVisibilityChanging, which shows only the newest uncovered
 * window and popup and puts a popup fader under that popup. It also opens and closes a scene fader
 * window and runs callbacks when its tweens finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DRARITEC.UI.Model;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.UI {
  /// <summary>
  /// Класс для контроля окон.
  /// Создает окна, блокирует, скрывает или закрывает их по запросу.
  /// Фейдер в этот класс вынесен, т.к. не на всех UIController'ах
  /// он должен быть, но если сделать FaderController, то возникнет
  /// проблема с дублированием событий окон. 
  /// </summary>
  public class BaseUIController : SceneObject {
    [SerializeField]
    [Tooltip("Если нет этого компонента, то окна появляются в UIController")]
    private Transform _newRootTransform;

    [SerializeField][Header("Фейдер между сценами")] 
    private WindowId _faderId;

    [SerializeField][Header("HUD игрока")] 
    private WindowId _hudId;

    [SerializeField][Header("Префаб фейдера под попапом")] 
    private PopupFader _popupFaderPrefab;

    /// <summary>
    /// The single live popup fader; any earlier instance is destroyed before a new one is made and
    /// on every visibility pass.
    /// </summary>
    private PopupFader _popupFader;
    /// <summary>
    /// Ordered oldest first; the Last properties and IsCovered treat list order as stacking order,
    /// and entries leave the list only in OnWindowClosed.
    /// </summary>
    private List<BaseWindow> _openedWindows = new List<BaseWindow>();

    [Dependency]
    public UISystemModelKeeper UiModel { get; set; }

    public List<BaseWindow> OpenedWindows { get { return _openedWindows; } }

    /// <summary>
    /// LastWindow and LastPopup each pick the newest entry of their own type, so opening a popup
    /// does not change LastWindow; each is null when no such entry exists.
    /// </summary>
    public BaseWindow LastWindow {
      get { return _openedWindows.LastOrDefault(x => x.WindowType == Model.WindowType.Window); }
    }

    public BaseWindow LastPopup {
      get { return _openedWindows.LastOrDefault(x => x.WindowType == Model.WindowType.Popup); }
    }

    public BaseWindow LastUiInList {
      get { return _openedWindows.LastOrDefault(); }
    }

    public int OpenedWindowsCnt {
      get { return _openedWindows.Count; }
    }
    
    /// <summary>
    /// Both flags apply to each window OpenWindow creates while they are set, not to windows
    /// already open.
    /// </summary>
    public bool BlockOnOpen { get; set; } 
    public bool HideOnOpen { get; set; }

    /// <summary>
    /// Start sets this to false; while false, DoVisibilityChanging returns at once, so opening or
    /// closing leaves other windows' hide state alone.
    /// </summary>
    public bool VisibilityRules { get; set; } 
    /// <summary>
    /// Возвращает открытое окно.
    /// НУЖНО проверять результат на NULL.
    /// </summary>
    public BaseWindow GetOpenedWindow(WindowId windowId, bool nonHided = true) {
      BaseWindow openedWindow = null;

      // With nonHided true, hidden copies are skipped, so a hidden window with this id yields null
      // and a warning.
      openedWindow = nonHided ?
          _openedWindows.LastOrDefault(x => x.WindowId == windowId && !x.IsWindowHided) :
          _openedWindows.LastOrDefault(x => x.WindowId == windowId);

      if (openedWindow == null) {
        Debug.LogWarning("Can't find window with ID: " + windowId + " in OpenedWindowsList!");
        return null;
      }

      return openedWindow;
    }

    /// <summary>
    /// Возвращает открытое окно.
    /// НУЖНО проверять результат на NULL.
    /// </summary>
    public T GetOpenedWindow<T>(bool nonHided = true) where T : class {
      // Matches by runtime type rather than id; the as-cast turns the no-match case into null
      // without logging.
      return (nonHided ?
          _openedWindows.LastOrDefault(x => x is T && !x.IsWindowHided) :
          _openedWindows.LastOrDefault(x => x is T)) as T;
    }

    /// <summary>
    /// Открывает окно.
    /// </summary>
    /// <param name="windowId">Id окна из списка Id окон</param>
    /// <param name="checkForOpen">Проверять ли окно на уже открытое статус. Если true, то вернет существующее окна.</param>
    /// <param name="setAsLastOrFirstSibling">
    /// Заксет окно, последним или первым в списке дочерних объектов:
    /// true - последним, false - первым.
    /// </param>
    /// <returns>Возвращает открытое окно, GetOpenedWindows не подходит 
    /// поля SetAsLast... и HideOnOpen</returns>
    public T OpenWindow<T>(WindowId windowId, bool checkForOpen = false, bool setAsLastOrFirstSibling = true) 
        where T : BaseWindow {
      // The cast throws InvalidCastException if the window with this id is not a T, while a null
      // from a failed lookup passes through as null.
      return (T)OpenWindow(windowId, checkForOpen, setAsLastOrFirstSibling);
    }

    public BaseWindow OpenWindow(WindowId windowId, bool checkForOpen = false, bool setAsLastOrFirstSibling = true) {
      var currentWindowInfo = UiModel.UiModels.FirstOrDefault(x => x.WindowId == windowId);

      if (currentWindowInfo == null) {
        Debug.LogError("Can't find window with ID: " + windowId);
        return null;
      }

      var windowPrefab = Resources.Load<BaseWindow>(currentWindowInfo.WindowPrefabPath);

      if (windowPrefab == null) {
        Debug.LogError("Can't find window prefab with ID: " + windowId);
        return null;
      }

      // Looked up before instantiating only so checkForOpen can return the newest existing copy;
      // with checkForOpen false a second window with the same id is created.
      var openedWindow = OpenedWindows.LastOrDefault(x => x.WindowId == windowId);

      if (checkForOpen && openedWindow != null) {
        Debug.LogWarning("Window " + windowId + " already opened!");
        return openedWindow;
      }

      BaseWindow window = Instantiate(windowPrefab.GetComponent<BaseWindow>());
      window.transform.SetParent(_newRootTransform == null ? transform : _newRootTransform);
      // SetParent keeps the world transform by default, so the scale is reset and the offsets
      // zeroed to make the rect match its anchors in the root.
      window.transform.localScale = Vector3.one;

      var rt = window.GetComponent<RectTransform>();
      rt.offsetMin = rt.offsetMax = Vector2.zero;

      // Added before Open so that, if the window reports back through ReportWindowOpened during
      // Open, the visibility pass and event handlers already find it in the list.
      _openedWindows.Add(window);

      if (setAsLastOrFirstSibling) {
        window.transform.SetAsLastSibling();
      } else {
        window.transform.SetAsFirstSibling();
      }

      window.Open();

      //Block/Hide.
      if (BlockOnOpen) {
        window.Block(true);
      }

      // Applied after Open, so these flags override whatever hide or block state the visibility
      // pass gave the new window.
      if (HideOnOpen) {
        window.Hide(true);
      }
      return window;
    }
    
    public virtual void CloseWindow(BaseWindow window) {
      // Closes by id, which means the newest open window with that id, not necessarily the
      // instance passed in.
      CloseWindow(window.WindowId);
    }

    public virtual void CloseWindow(WindowId windowId) {
      if (_openedWindows.Count == 0) {
        return;
      }

      BaseWindow window = _openedWindows.LastOrDefault(x => x.WindowId == windowId);

      if (window == null) {
        Debug.LogError("Can't find window " + windowId + " in OpenedWindow list!");
        return;
      }

      // The entry is not removed here; it leaves the list only when the window reports its closing
      // and OnWindowClosed runs.
      window.Close();
    }

    public void CloseLastWindow() {
      if (_openedWindows.Count == 0) {
        return;
      }

      BaseWindow window = _openedWindows.Last();
      CloseWindow(window);
    }

    public void CloseAllWindows() {
      // Takes the first entry each time and needs every close to end in OnWindowClosed removing an
      // entry, or the count never drops.
      while (_openedWindows.Count > 0) {
        var wnd = _openedWindows[0];
        CloseWindow(wnd);
      }
    }

    public virtual void HideWindow(WindowId windowId, bool isHide) {
      if (_openedWindows.Count == 0) {
        return;
      }

      // Unlike CloseWindow, this and BlockWindow pick the oldest window with the id.
      BaseWindow window = _openedWindows.FirstOrDefault(x => x.WindowId == windowId);

      if (window == null) {
        Debug.LogError("Can't find window " + windowId + " in OpenedWindow list!");
        return;
      }

      window.Hide(isHide);
    }
    
    public virtual void HideAllWindows(bool isHide) {
      if (_openedWindows.Count == 0) {
        return;
      }

      foreach (BaseWindow window in _openedWindows) {
        window.Hide(isHide);
      }

      // Only unhiding reapplies the visibility rules; hiding skips them, which keeps
      // DoVisibilityChanging's own HideAllWindows(true) call from recursing.
      if (isHide == false) {
        DoVisibilityChanging();
      }
    }

    public virtual void BlockWindow(WindowId windowId, bool isBlocked) {
      if (_openedWindows.Count == 0) {
        return;
      }

      BaseWindow window = _openedWindows.FirstOrDefault(x => x.WindowId == windowId);

      if (window == null) {
        Debug.LogError("Can't find window " + windowId + " in OpenedWindow list!");
        return;
      }

      window.Block(isBlocked);
    }

    public virtual void BlockAllWindows(bool isBlocked) {
      if (_openedWindows.Count == 0) {
        return;
      }

      foreach (BaseWindow window in _openedWindows) {
        window.Block(isBlocked);
      }
    }

    /// <summary>
    /// Closes every window still in the list when this controller is destroyed.
    /// </summary>
    public virtual void OnDestroy() {
      CloseAllWindows();
    }

    private void DoVisibilityChanging() {
      if (!VisibilityRules) {
        return;
      }
      
      if (LastWindow != null) {
        // Stores in IsWindowTriggerComponents whether the newest window and the newest popup were
        // hidden before this pass hides everything.
        LastWindow.IsWindowTriggerComponents = LastWindow.IsWindowHided;
      }

      if (LastPopup != null) {
        LastPopup.IsWindowTriggerComponents = LastPopup.IsWindowHided;
      }

      // Hides every window, then unhides at most one window and one popup below.
      HideAllWindows(true);

      if (_popupFader != null) {
        Destroy(_popupFader.gameObject);
      }

      // Example: with [W1, W2, P1], W2 is followed by a popup and P1 is last, so both are shown
      // and P1 gets a fader; with [W1, P1, W2], only W2 is shown and P1 stays hidden with no
      // fader.
      if (LastWindow != null && !IsCovered(LastWindow)) {
        LastWindow.Hide(false);
      }

      if (LastPopup != null && !IsCovered(LastPopup)) {
        LastPopup.Hide(false);
        OpenPopupFader();
      }
    }
    
    private void OpenPopupFader() {
      if (_popupFader != null) {
        Destroy(_popupFader.gameObject);
      }

      if (_popupFaderPrefab == null) {
        Debug.LogError("[BaseUIController]: Can't get Popup Fader Prefab!");
        return;
      }

      _popupFader = Instantiate(_popupFaderPrefab);
      _popupFader.transform.SetParent(_newRootTransform == null ? transform : _newRootTransform);
      _popupFader.transform.localScale = Vector3.one;

      var rt = _popupFader.GetComponent<RectTransform>();
      rt.offsetMin = rt.offsetMax = Vector2.zero;

      // The fader was just parented as the last sibling; moving it to the popup's index shifts the
      // popup up by one, so the fader sits directly beneath it in draw order.
      _popupFader.transform.SetSiblingIndex(LastPopup.transform.GetSiblingIndex());
      _popupFader.Init(LastPopup);
    }

    /// <summary>
    /// A window is uncovered when it is the last entry or the entry right after it is a popup; a
    /// popup is uncovered only when last; any other type counts as uncovered. Callers pass
    /// LastWindow or LastPopup, which are always in the list.
    /// </summary>
    private bool IsCovered(BaseWindow uiElement) {
      if (uiElement.WindowType == Model.WindowType.Window) {
        var index = _openedWindows.IndexOf(uiElement);

        if (index == _openedWindows.Count - 1) {
          return false;
        }

        if (_openedWindows[index + 1].WindowType == Model.WindowType.Popup) {
          return false;
        }

        return true;
      } else if (uiElement.WindowType == Model.WindowType.Popup) {
        if (_openedWindows.IndexOf(uiElement) == _openedWindows.Count - 1) {
          return false;
        }

        return true;
      }

      return false;
    }

//Вызывается из BaseWindow.
    #region WINDOW_EVENTS

//Общие репорты.
    public void ReportWindowOpened(BaseWindow wnd) {
      OnWindowOpened(wnd);
    }

    public void ReportWindowClosed(BaseWindow wnd) {
      OnWindowClosed(wnd);
    }

    public void ReportWindowCustomAction(BaseWindow wnd, string action) {
      OnWindowCustomAction(wnd, action);
    }

    public void ReportWindowSetBlock(BaseWindow wnd, bool isBlocked) {
      OnWindowBlocked(wnd, isBlocked);
    }

    public void ReportWindowSetHide(BaseWindow wnd, bool isBlocked) {
      OnWindowHided(wnd, isBlocked);
    }

    public void ReportWindowOkPressed(BaseWindow wnd) {
      OnWindowOkPressed(wnd);
    }

    public void ReportWindowCancelPressed(BaseWindow wnd) {
      OnWindowCancelPressed(wnd);
    }

//Обработки общих репортов.
    protected virtual void OnWindowCancelPressed(BaseWindow wnd) {
      if (WindowCancelPressed != null) {
        WindowCancelPressed(wnd);
      }
    }

    protected virtual void OnWindowOkPressed(BaseWindow wnd) {
      if (WindowOkPressed != null) {
        WindowOkPressed(wnd);
      }
    }

    protected virtual void OnWindowOpened(BaseWindow wnd) {
      // The visibility pass runs before subscribers get WindowOpened.
      DoVisibilityChanging();

      if (WindowOpened != null) {
        WindowOpened(wnd);
      }
    }

    protected virtual void OnWindowClosed(BaseWindow wnd) {
      // Removed before the visibility pass and the event, so both see the list without the closed
      // window.
      _openedWindows.Remove(wnd);

      DoVisibilityChanging();

      if (WindowClosed != null) {
        WindowClosed(wnd);
      }
    }

    protected virtual void OnWindowCustomAction(BaseWindow wnd, string action) {
      if (WindowCustomAction != null) {
        WindowCustomAction(wnd, action);
      }
    }

    protected virtual void OnWindowHided(BaseWindow wnd, bool isHided) {
      if (WindowHided != null) {
        WindowHided(wnd, isHided);
      }
    }

    protected virtual void OnWindowBlocked(BaseWindow wnd, bool isBlocked) {
      if (WindowBlocked != null) {
        WindowBlocked(wnd, isBlocked);
      }
    }
    #endregion WINDOW_EVENTS

    public event Action<BaseWindow> WindowOpened;
    public event Action<BaseWindow> WindowClosed;
    public event Action<BaseWindow, string> WindowCustomAction;
    public event Action<BaseWindow, bool> WindowHided;
    public event Action<BaseWindow, bool> WindowBlocked;
    public event Action<BaseWindow> WindowOkPressed;
    public event Action<BaseWindow> WindowCancelPressed;
    
    public void ShowFader(Action onComplete, float fadeInTime = 1f) {
      // The as-cast yields null both when opening fails and when the fader id maps to a window
      // that is not a Fader; onComplete is then never called.
      var window = OpenWindow(_faderId) as Fader;

      if (window == null) {
        return;
      }

      window.Show(fadeInTime).OnComplete(() => {
        if (onComplete != null) {
          onComplete();
        }
      });
    }

    public void HideFader(Action onComplete, float fadeOutTime = 1f) {
      // Passes nonHided false so a fader that is currently hidden is still found.
      var current = GetOpenedWindow(_faderId, false);

      if (current == null) {
        Debug.LogError("Can't find fader to hide");
        return;
      }

      var fader = current as Fader;

      if (fader == null) {
        return;
      }

      // The fader is closed only once the fade-out tween completes, and the callback runs after
      // that.
      fader.Hide(fadeOutTime).OnComplete(() => {
        fader.Close();
        if (onComplete != null) {
          onComplete();
        }
      });
    }

    public virtual void Start() {
      // DontDestroyOnLoad keeps the controller and its child windows across scene loads.
      DontDestroyOnLoad(this.gameObject);
      // Visibility rules start off no matter what was set before Start.
      VisibilityRules = false;
    }

    /// <summary>
    /// Выполняет действие для окна с указанным Id.
    /// </summary>
    public void DoWindowAction(WindowAction action, WindowId windowId) {
      switch (action) {
        case WindowAction.Open:
          // Open passes checkForOpen true, so repeating the action returns the existing window
          // instead of a duplicate.
          OpenWindow(windowId, true);
          break;

        case WindowAction.Close:
          CloseWindow(windowId);
          break;

        case WindowAction.Hide:
          HideWindow(windowId, true);
          break;

        case WindowAction.Unhide:
          HideWindow(windowId, false);
          break;

        case WindowAction.Block:
          BlockWindow(windowId, true);
          break;

        case WindowAction.Unblock:
          BlockWindow(windowId, false);
          break;
      }
    }

    /// <summary>
    /// Выполняет действие со всеми открытыми окнами.
    /// </summary>
    public void DoAllWindowsAction(WindowAction action) {
      // There is no Open case; Open and any unlisted action do nothing here.
      switch (action) {
        case WindowAction.Close:
          CloseAllWindows();
          break;

        case WindowAction.Hide:
          HideAllWindows(true);
          break;

        case WindowAction.Unhide:
          HideAllWindows(false);
          break;

        case WindowAction.Block:
          BlockAllWindows(true);
          break;

        case WindowAction.Unblock:
          BlockAllWindows(false);
          break;
      }
    }
  }
}
