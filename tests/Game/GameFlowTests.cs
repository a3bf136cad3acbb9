/*
 * Plays the Town level end to end from a save whose current quest is QUEST2, starting it from the
 * map and winning it. It then checks the wallet, unlocks, quest progress, saved PlayerPrefs and
 * statistics logs. Finally it either returns to the map or goes straight on to the next level.
 */
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.UI;
using DRARITEC.Zenratia;
using DRARITEC.Zenratia.UI;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Game
{
    public class GameFlowTests : GameTest
    {
        /// <summary>
        /// The base class takes the saved progress as JSON, and here QUEST2 is the current quest.
        /// </summary>
        public GameFlowTests() : base("{\"CurrentSceneQuestId\": \"QUEST2\"}")
        {
        }

        [Fact]
        public void PlaysALevelFromTheMapToItsRewardAndBackToTheMap()
        {
            Assert.NotNull(Ui.GetOpenedWindow(WindowId.MapWindow));
            Assert.Equal(EntityIDs.Town, UserState.CurrentLocationType);

            Game.StartLevel(EntityIDs.Town);
            Run(() => Game.Gameplay != null);
            Assert.True(SceneManager.GetSceneByName("LightmapsTown").isLoaded);
            Assert.Equal("Town", Ui.GetOpenedWindow(WindowId.GameHUD).GetComponentInChildren<Text>().text);
            // An unlock made during the level must still be present after the win.
            Container.Resolve<UnlockController>().Unlock(EntityIDs.Philipp);
            Run(() => Ui.GetOpenedWindow<ResultWindow>() != null);
            var result = Ui.GetOpenedWindow<ResultWindow>();

            // After the win the wallet holds 150 coins and 10 ore, and the same coin count is
            // written to the saved Wallet entry.
            Assert.Equal(new[] { 150, 10 }, new[] { UserState.Wallet.Money.Coins, UserState.Wallet.Money.Ore });
            Assert.Contains(EntityIDs.Philipp, Container.Resolve<UnlockController>().UnlockedEntities);
            Assert.Equal(QuestIDs.QUEST23, UserState.CurrentSceneQuestId);
            Assert.Equal("QUEST23", (string)JObject.Parse(PlayerPrefs.GetString("GameProgressState"))["CurrentSceneQuestId"]);
            Assert.Equal(150, (int)JObject.Parse(PlayerPrefs.GetString("Wallet"))["Coins"]);
            Assert.True(result.transform.Find("Victory").gameObject.activeSelf);
            Assert.Equal("100 / 10", result.GetComponentInChildren<Text>().text);
            Assert.True(result.transform.Find("NextLevel").GetComponent<Button>().interactable);
            Assert.Equal(new[] { "[Statistics] Level_2_Start", "[Statistics] Level_2_Finish" },
                EngineDriver.Log.Select(l => l.Value).Where(m => m.StartsWith("[Statistics] Level")));

            // One 0.1 second step after choosing Map is enough for the level scene, gameplay and
            // HUD to be gone and the map to be open.
            Click(result, "Map");
            EngineDriver.Step(0.1f);
            Assert.Null(Game.Gameplay);
            Assert.False(SceneManager.GetSceneByName("LightmapsTown").isLoaded);
            Assert.Null(Ui.GetOpenedWindow(WindowId.GameHUD));
            Assert.NotNull(Ui.GetOpenedWindow(WindowId.MapWindow));
        }

        [Fact]
        public void TheNextLevelAfterAWinPlaysWithItsLightmaps()
        {
            Game.StartLevel(EntityIDs.Town);
            Run(() => Ui.GetOpenedWindow<ResultWindow>() != null);
            var won = Game.Gameplay;
            Click(Ui.GetOpenedWindow<ResultWindow>(), "NextLevel");
            // Waits for a Gameplay different from the one that won, so the old instance is not
            // taken for the new level.
            Run(() => Game.Gameplay != null && Game.Gameplay != won);
            EngineDriver.Step(0.1f);

            // The next level does not advance the quest a second time, and its lightmap scene is
            // loaded only once.
            Assert.Equal(QuestIDs.QUEST23, UserState.CurrentSceneQuestId);
            Assert.Equal(new[] { "LightmapsTown" }, Lightmaps);
        }
    }
}
