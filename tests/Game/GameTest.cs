using System;
using System.Linq;
using DRARITEC.UI;
using DRARITEC.Zenratia;
using DRARITEC.Zenratia.Core.Saves;
using DRARITEC.Zenratia.Purchasing;
using DRARITEC.Zenratia.UI;
using Game.Tests.Start;
using GooglePlayBilling;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Game
{
    /// <summary>
    /// MainScene loaded as the host loads it, over a saved progress (null: a new game), with the store
    /// listing the full version unpaid.
    /// </summary>
    public abstract class GameTest : EngineTest
    {
        protected Container Container;
        protected GameController Game;
        protected UserState UserState;
        protected BaseUIController Ui;

        protected GameTest(string progress)
        {
            PlayerPrefs.SetString("PlayerQuests", "[]");
            if (progress != null)
            {
                PlayerPrefs.SetString("GameProgressState", progress);
            }
            Load();
        }

        private void Load()
        {
            BillingPlugin.Install();
            BillingPlugin.AddProduct(PurchaseManager.FullVersionProductId, "Full version", "All locations", 1.99m, "USD");
            MainScene.Register();
            SceneManager.LoadScene("MainScene");
            EngineDriver.Run(2, 0.1f);
            Container = (Container)SceneObject.Builder;
            Game = Container.Resolve<GameController>();
            UserState = Container.Resolve<UserState>();
            Ui = Container.Resolve<BaseUIController>();
        }

        /// <summary>Quits and starts the game again over what it saved; the store gets its state before the game starts.</summary>
        protected void Restart(Action store = null)
        {
            var saved = Enum.GetNames(typeof(SaveKey)).Concat(new[] { "InAppPurchases" }).Where(PlayerPrefs.HasKey).ToDictionary(k => k, k => PlayerPrefs.GetString(k));
            EngineDriver.Reset();
            foreach (var pair in saved)
            {
                PlayerPrefs.SetString(pair.Key, pair.Value);
            }
            store?.Invoke();
            Load();
        }

        protected CarouselInteractionArea Area => Ui.GetOpenedWindow<MapWindow>().GetComponentInChildren<CarouselInteractionArea>();

        protected const int Tutorial = 0, Town = 1, Industrial = 2;

        /// <summary>The player turns the map's carousel to a location and taps it.</summary>
        protected void SelectOnMap(int location)
        {
            EngineDriver.Step();
            Area.Carousel.SetSelection(location);
            Tap(Screen.width / 2f);
        }

        /// <summary>The player's tap on the map's carousel.</summary>
        protected void Tap(float x)
        {
            var tap = new PointerEventData { position = new Vector2(x, Screen.height / 2f) };
            Area.OnPointerDown(tap);
            Area.OnPointerUp(tap);
            Area.OnPointerClick(tap);
        }

        protected static void Run(Func<bool> done)
        {
            Assert.True(EngineDriver.RunUntil(done, 400, 0.05f));
        }

        /// <summary>The loaded lightmaps scenes.</summary>
        protected static string[] Lightmaps => Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name).Where(n => n.StartsWith("Lightmaps")).ToArray();

        protected static void Click(Component window, string button)
        {
            window.transform.Find(button).GetComponent<Button>().onClick.Invoke();
        }
    }
}
