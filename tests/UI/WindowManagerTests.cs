/*
 * Checks the window manager of the main scene: opening windows by id, closing, hiding and blocking
 * them, the events it raises, fading, and the visibility rules for windows opened again or shown
 * over a popup shade. The constructor builds the scene, closes any open window and records every
 * window event as text, so each test starts empty and asserts on the recorded order.
 */
using System.Collections.Generic;
using DRARITEC.UI;
using DRARITEC.Zenratia.UI;
using Game.Tests.Start;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    public class WindowManagerTests : EngineTest
    {
        private readonly List<string> _events = new List<string>();
        private readonly BaseUIController _ui;

        public WindowManagerTests()
        {
            MainScene.Build();
            EngineDriver.Run(2, 0.1f);
            _ui = Object.FindObjectOfType<BaseUIController>();
            // xUnit makes a new instance per test, so every test gets its own scene setup and
            // event list.
            _ui.CloseAllWindows();
            _ui.WindowOpened += w => _events.Add("opened " + w.WindowId);
            _ui.WindowClosed += w => _events.Add("closed " + w.WindowId);
            _ui.WindowHided += (w, h) => _events.Add("hided " + h);
            _ui.WindowBlocked += (w, b) => _events.Add("blocked " + b);
        }

        [Fact]
        public void OpensByIdClosesHidesAndBlocks()
        {
            var map = _ui.OpenWindow<MapWindow>(WindowId.MapWindow);
            Assert.Same(_ui.transform, map.transform.parent);
            // Passing true returns the window already open for the id; without it a second map
            // window opens and becomes LastWindow.
            Assert.Same(map, _ui.OpenWindow(WindowId.MapWindow, true));
            var second = _ui.OpenWindow(WindowId.MapWindow);
            Assert.Same(second, _ui.LastWindow);

            _ui.DoWindowAction(WindowAction.Hide, WindowId.MapWindow);
            // Hiding by id produces a single "hided True" event, while blocking acts on both open
            // map windows, hence two "blocked True" events.
            _ui.BlockAllWindows(true);
            Assert.True(map.IsWindowHided);
            Assert.Same(second, _ui.GetOpenedWindow(WindowId.MapWindow));
            _ui.CloseLastWindow();
            Assert.Null(_ui.GetOpenedWindow<MapWindow>());
            _ui.DoAllWindowsAction(WindowAction.Close);
            // One frame lets the closed windows be destroyed, which Unity's overloaded bool on map
            // then shows.
            EngineDriver.Step(0.1f);

            Assert.Equal(0, _ui.OpenedWindowsCnt);
            Assert.False(map);
            Assert.Equal(new[] { "opened MapWindow", "opened MapWindow", "hided True", "blocked True", "blocked True",
                "closed MapWindow", "closed MapWindow" }, _events);
        }

        [Fact]
        public void AWindowDestroyedWithoutClosingLeavesTheList()
        {
            Object.Destroy(_ui.OpenWindow(WindowId.MapWindow).gameObject);
            // The frame lets the destruction finish; closing all afterwards must raise no second
            // close event for it.
            EngineDriver.Step(0.1f);
            _ui.CloseAllWindows();
            Assert.Equal(new[] { "opened MapWindow", "closed MapWindow" }, _events);
        }

        [Fact]
        public void FaderFadesInAndOutThenCloses()
        {
            var done = new List<string>();
            _ui.ShowFader(() => done.Add("shown"), 0.5f);
            var shade = _ui.GetOpenedWindow<Fader>().GetComponent<CanvasGroup>();
            // Six 0.1 s steps outlast the 0.5 s fade, so it has finished and called back each
            // time.
            for (var i = 0; i < 6; i++) EngineDriver.Step(0.1f);
            Assert.Equal(1f, shade.alpha);
            _ui.HideFader(() => done.Add("hidden"), 0.5f);
            for (var i = 0; i < 6; i++) EngineDriver.Step(0.1f);

            Assert.Equal(new[] { "shown", "hidden" }, done);
            Assert.Equal(0f, shade.alpha);
            Assert.Equal(0, _ui.OpenedWindowsCnt);
        }

        [Fact]
        public void AnIdOpenedAgainShowsBlocksAndHidesTheNewWindow()
        {
            var blocked = new List<BaseWindow>();
            _ui.WindowBlocked += (w, b) => blocked.Add(w);
            _ui.VisibilityRules = true;
            var first = _ui.OpenWindow(WindowId.MapWindow);
            var second = _ui.OpenWindow(WindowId.MapWindow);
            // With visibility rules on, opening the same id again hides the earlier window.
            Assert.True(first.IsWindowHided);
            Assert.False(second.IsWindowHided);

            _ui.VisibilityRules = false;
            _ui.BlockOnOpen = _ui.HideOnOpen = true;
            var third = _ui.OpenWindow(WindowId.MapWindow);
            Assert.True(third.IsWindowHided);
            // With rules off, the block and hide flags act on the newly opened window only; the
            // earlier opens raised no block.
            Assert.Equal(new[] { third }, blocked);
        }

        [Fact]
        public void VisibilityRulesShowTheTopWindowAndPopupOverAShade()
        {
            _ui.VisibilityRules = true;
            // The fader is opened first as the popup; the map opened above it hides it under the
            // visibility rules.
            var popup = _ui.OpenWindow(WindowId.Fader);
            var map = _ui.OpenWindow(WindowId.MapWindow);
            Assert.True(popup.IsWindowHided);
            Assert.False(map.IsWindowHided);

            map.Close();
            EngineDriver.Step(0.1f);
            Assert.False(popup.IsWindowHided);
            var shade = _ui.GetComponentInChildren<PopupFader>();
            Assert.Same(popup, shade.Popup);
            // After the map closes the popup shows again, with the shade placed directly beneath
            // it in sibling order.
            Assert.Equal(popup.transform.GetSiblingIndex() - 1, shade.transform.GetSiblingIndex());
        }
    }
}
