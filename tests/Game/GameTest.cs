using System;
using DRARITEC.UI;
using DRARITEC.Zenratia;
using DRARITEC.Zenratia.Purchasing;
using Game.Tests.Start;
using GooglePlayBilling;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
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
        protected readonly Container Container;
        protected readonly GameController Game;
        protected readonly UserState UserState;
        protected readonly BaseUIController Ui;

        protected GameTest(string progress)
        {
            PlayerPrefs.SetString("PlayerQuests", "[]");
            if (progress != null)
            {
                PlayerPrefs.SetString("GameProgressState", progress);
            }
            BillingPlugin.Install();
            BillingPlugin.AddProduct(PurchaseManager.FullVersionProductId, "Full version", "All locations", 1.99m, "USD");
            MainScene.Register();
            SceneManager.LoadScene("MainScene");
            EngineDriver.Step(0.1f);
            Container = (Container)SceneObject.Builder;
            Game = Container.Resolve<GameController>();
            UserState = Container.Resolve<UserState>();
            Ui = Container.Resolve<BaseUIController>();
        }

        protected static void Run(Func<bool> done)
        {
            Assert.True(EngineDriver.RunUntil(done, 400, 0.05f));
        }

        protected static void Click(Component window, string button)
        {
            window.transform.Find(button).GetComponent<Button>().onClick.Invoke();
        }
    }
}
