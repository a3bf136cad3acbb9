/*
 * Plays a new game through the map carousel and the result window's buttons. It asserts the open
 * windows, the JSON saved in PlayerPrefs, the current quest and location, and a log with no
 * errors. GameTest's helpers drive the input and the waiting, and state is read from the resolved
 * GameController, UserState and UI controller. The theory plays the main path once straight
 * through and once restarting after each win, so progress must survive a reload.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.NodeQuestSystem.Quests.Model;
using DRARITEC.UI;
using DRARITEC.Zenratia.Quests;
using DRARITEC.Zenratia.UI;
using DRARITEC.Zenratia.UI.Dialog;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Game
{
    /// <summary>A new game played as the player plays it: each level chosen on the map's carousel, the tutorial's question answered, each won level left for the map.</summary>
    public class CampaignTests : GameTest
    {
        /// <summary>
        /// With null progress no GameProgressState is written, so each test starts a new game.
        /// </summary>
        public CampaignTests() : base(null)
        {
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheLevelsAreWonInTurnAndSavedUntilTheFullVersionIsNeeded(bool restartAfterEachWin)
        {
            // maps counts open MapWindows after each return from a win. saves records the current
            // quest with coins and ore.
            var maps = new List<int>();
            var saves = new List<string>();
            // Town is chosen twice: the second time it plays the next quest there, QUEST62 as the
            // saves expect.
            foreach (var location in new[] { Tutorial, Town, Town })
            {
                SelectOnMap(location);
                Run(() => Game.Gameplay != null);
                if (location == Tutorial)
                {
                    // The tutorial level waits on its dialog question, so without the answer no
                    // result window appears.
                    AnswerYes();
                }
                Run(() => Ui.GetOpenedWindow<ResultWindow>() != null);
                Click(Ui.GetOpenedWindow<ResultWindow>(), "Map");
                EngineDriver.Step(0.1f);
                maps.Add(Ui.OpenedWindows.Count(w => w is MapWindow));
                var wallet = JObject.Parse(PlayerPrefs.GetString("Wallet"));
                // Each entry reads "quest coins/ore", for example "QUEST2 150/0" after the
                // tutorial.
                saves.Add(JObject.Parse(PlayerPrefs.GetString("GameProgressState"))["CurrentSceneQuestId"] + " " + wallet["Coins"] + "/" + wallet["Ore"]);
                if (restartAfterEachWin)
                {
                    // Restart reloads from the saved keys, so the next location is played on
                    // reloaded state.
                    Restart();
                }
            }
            // Industrial is past the free quests. After 30 frames no gameplay is expected, though
            // the current location becomes Industrial.
            SelectOnMap(Industrial);
            EngineDriver.Run(30, 0.05f);

            Assert.Equal(new[] { 1, 1, 1 }, maps);
            Assert.Equal(new[] { "QUEST2 150/0", "QUEST23 300/10", "QUEST62 400/25" }, saves);
            // Every saved player quest must carry an id starting with QUEST.
            Assert.All(JArray.Parse(PlayerPrefs.GetString("PlayerQuests")), q => Assert.StartsWith("QUEST", (string)q["QuestId"]));
            Assert.Equal(EntityIDs.Industrial, UserState.CurrentLocationType);
            Assert.Null(Game.Gameplay);
            Assert.DoesNotContain(EngineDriver.Log, l => l.Key == LogType.Error || l.Key == LogType.Exception);
        }

        /// <summary>
        /// The ids of the open windows, comma-joined in OpenedWindows' order, for example
        /// "GameHUD,ResultWindow".
        /// </summary>
        private string Windows => string.Join(",", Ui.OpenedWindows.Select(w => w.WindowId));

        /// <summary>The player waits for the tutorial's answers and presses "Yes".</summary>
        private static void AnswerYes()
        {
            var yes = Object.FindObjectOfType<DialogView>().AnswerButtons[0];
            // onClick is invoked directly, bypassing the EventSystem, so the wait on active and
            // interactable keeps the press to what a player could make.
            Run(() => yes.gameObject.activeInHierarchy && yes.Button.interactable);
            yes.Button.onClick.Invoke();
        }

        [Fact]
        public void AnExitDuringTheTutorialsDialogTakesTheDialogDownAndTheNextTryIsAnsweredToTheWin()
        {
            // The dialog view is found before the level starts, so the same instance is checked
            // after the return to the map.
            var dialog = Object.FindObjectOfType<DialogView>();
            SelectOnMap(Tutorial);
            // Exit is pressed mid-dialog, once every answer button is live.
            Run(() => dialog.AnswerButtons.All(b => b.gameObject.activeInHierarchy && b.Button.interactable));
            Click(Ui.GetOpenedWindow(WindowId.GameHUD), "Exit");
            EngineDriver.Run(20, 0.05f);
            // Counts the dialog and answer buttons still active on the map, and zero is expected.
            var shownOnMap = dialog.DialogButtons.Concat<AnimatedButton>(dialog.AnswerButtons).Count(b => b.gameObject.activeSelf);
            var windowsOnMap = Windows;

            SelectOnMap(Tutorial);
            AnswerYes();
            Run(() => Ui.GetOpenedWindow<ResultWindow>() != null);

            Assert.Equal(0, shownOnMap);
            Assert.Equal("MapWindow", windowsOnMap);
            // The second try ends on QUEST2, as winning the tutorial does in the campaign.
            Assert.Equal(QuestIDs.QUEST2, UserState.CurrentSceneQuestId);
            Assert.DoesNotContain(EngineDriver.Log, l => l.Key == LogType.Error || l.Key == LogType.Exception);
        }

        [Fact]
        public void NextLevelAndTheMapKeepOneHudOverEachLevelAndNoneOverTheMapWithoutAnError()
        {
            var seen = new List<string>();
            SelectOnMap(Tutorial);
            AnswerYes();
            // Here -1 means no map selection follows. NextLevel leads from the tutorial into
            // Town's level, Map then returns for a chosen Town level, and a final Map ends the
            // run.
            foreach (var (button, location) in new[] { ("NextLevel", -1), ("Map", Town), ("Map", -1) })
            {
                Run(() => Ui.GetOpenedWindow<ResultWindow>() != null);
                seen.Add(Windows);
                Click(Ui.GetOpenedWindow<ResultWindow>(), button);
                EngineDriver.Step(0.1f);
                if (button == "Map")
                {
                    seen.Add(Windows);
                }
                if (location >= 0)
                {
                    SelectOnMap(location);
                }
            }

            // The three result screens each have one GameHUD under them, and the two map snapshots
            // hold only MapWindow.
            Assert.Equal(new[] { "GameHUD,ResultWindow", "GameHUD,ResultWindow", "MapWindow", "GameHUD,ResultWindow", "MapWindow" }, seen);
            Assert.Equal(QuestIDs.QUEST62, UserState.CurrentSceneQuestId);
            Assert.DoesNotContain(EngineDriver.Log, l => l.Key == LogType.Error || l.Key == LogType.Exception);
        }

        [Fact]
        public void AfterTheTutorialTheDailyTaskStartsThroughThePreFightScreenAndItsRewardIsKeptWithTheWonLevel()
        {
            SelectOnMap(Tutorial);
            AnswerYes();
            Run(() => Ui.GetOpenedWindow<ResultWindow>() != null);
            Click(Ui.GetOpenedWindow<ResultWindow>(), "Map");
            EngineDriver.Step(0.1f);
            Click(Ui.GetOpenedWindow<MapWindow>(), "Tasks");
            // The tasks window is expected to hold exactly one Task.
            var task = Ui.GetOpenedWindow<TasksWindow>().GetComponentsInChildren<Task>().Single();
            var description = task.transform.Find("Description").GetComponent<Text>().text;

            Click(task, "Start");
            var opened = Windows;
            Click(Ui.GetOpenedWindow<PreFightWindow>(), "Fight");
            Run(() => Game.Gameplay != null);
            var location = Game.Gameplay.LocationId;
            Run(() => Ui.GetOpenedWindow<ResultWindow>() != null);

            Assert.Equal("Patrol the town", description);
            Assert.Equal("PreFightWindow", opened);
            Assert.Equal(EntityIDs.Town, location);
            // QUEST5 must be finished, and the wallet's 320 coins exceed the 150 the tutorial
            // alone saves.
            Assert.Equal(QuestState.Finished, Container.Resolve<ZenratiaQuestSystem>().Quests.Single(q => q.QuestData.QuestId == QuestIDs.QUEST5).QuestData.QuestState);
            Assert.Equal(320, (int)JObject.Parse(PlayerPrefs.GetString("Wallet"))["Coins"]);
            Assert.DoesNotContain(EngineDriver.Log, l => l.Key == LogType.Error || l.Key == LogType.Exception);
        }

        [Fact]
        public void ALevelsQuestThatAnotherQuestAlreadyRanIsWonOnlyOnceTheLevelHoldsItsGameplay()
        {
            SelectOnMap(Tutorial);
            Run(() => Game.Gameplay != null);
            var quests = Container.Resolve<ZenratiaQuestSystem>();
            // QUEST2 is started directly on the quest system and runs to its end while the
            // tutorial's gameplay is up. The level is then aborted and progress forced back to
            // QUEST2 in Town.
            quests.StartQuest(null, QuestIDs.QUEST2, QuestStages.None);
            Run(() => quests.Quests.Find(q => q.QuestData.QuestId == QuestIDs.QUEST2).QuestData.QuestState == QuestState.Finished);
            Game.AbortLevel();
            UserState.GameProgressState.CurrentSceneQuestId = QuestIDs.QUEST2;
            UserState.GameProgressState.CurrentLocationType = EntityIDs.Town;

            SelectOnMap(Town);
            Run(() => Ui.GetOpenedWindow<ResultWindow>() != null);

            // Selecting Town still plays to a win and advances to QUEST23.
            Assert.Equal(QuestIDs.QUEST23, UserState.CurrentSceneQuestId);
            Assert.DoesNotContain(EngineDriver.Log, l => l.Key == LogType.Exception);
        }

        [Fact]
        public void ANewGameKeepsItsLocationAfterAnExitAndADefeat()
        {
            SelectOnMap(Tutorial);
            Run(() => Game.Gameplay != null);
            Click(Ui.GetOpenedWindow(WindowId.GameHUD), "Exit");
            EngineDriver.Step(0.1f);
            var afterExit = UserState.CurrentLocationType;
            SelectOnMap(Tutorial);
            Run(() => Game.Gameplay != null);
            // The defeat is reported directly. The location stays Tutorial after both the exit and
            // the defeat.
            Game.ReportLevelFailed();

            Assert.Equal(new[] { EntityIDs.Tutorial, EntityIDs.Tutorial }, new[] { afterExit, UserState.CurrentLocationType });
        }

        [Fact]
        public void AtStartTheLocationsEntitiesStandAndAreSavedWhereTheLocationPlacesThem()
        {
            // Without any map selection, the entities' positions on the scene and in the save are
            // expected to agree.
            var entities = Container.Resolve<EntitiesController>();

            Assert.Equal(new[] { new Vector3(1, 0, 0), new Vector3(-1, 0, 0) }, new[] { "artem", "kira" }.Select(e => entities.GetEntityOnLocation(e).transform.localPosition));
            Assert.Equal(new[] { new Vector3(1, 0, 0), new Vector3(-1, 0, 0) }, new[] { "artem", "kira" }.Select(e => entities.GetEntityFromSave(e).LocalPosition));
        }
    }
}
