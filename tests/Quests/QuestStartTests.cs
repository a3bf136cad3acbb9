using System.Linq;
using DRARITEC.NodeQuestSystem;
using DRARITEC.NodeQuestSystem.QuestActions.Actions;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.Zenratia.UI.Dialog;
using Game.Tests.Start;
using UnityEngine;
using Xunit;

namespace Game.Tests.Quests
{
    public class QuestStartTests : EngineTest
    {
        [Fact]
        public void MainSceneStartsTheTutorialOfANewGame()
        {
            MainScene.Build();
            EngineDriver.Run(10);

            var quest = Object.FindObjectOfType<QuestSystem>().Quests.Single();
            Assert.Equal(QuestIDs.QUEST1, quest.QuestData.QuestId);
            Assert.IsType<DialogShowAction>(quest.CurrentAction);
            Assert.Equal("Ready to defend the town?", Object.FindObjectOfType<DialogView>().CurrentDialogButton.Text.text);
            Assert.Equal(new[] { "Start Action", "Debug Action", "Send Statistics", "Pause Immune Setter Action", "Dialog Show Action" },
                EngineDriver.Log.Select(l => l.Value).Where(m => m.EndsWith("Action") || m == "Send Statistics"));
        }
    }
}
