using System.Linq;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.NodeQuestSystem;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.Zenratia.UI.Dialog;
using Game.Tests.Start;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using Xunit;

namespace Game.Tests.Quests
{
    /// <summary>MainScene as the host builds it, woken; the saved game has no quests under way, and its level's quest is none of those run here.</summary>
    public abstract class QuestTest : EngineTest
    {
        protected readonly Container Container;
        protected readonly QuestSystem QuestSystem;
        protected readonly DialogView DialogView;

        protected QuestTest()
        {
            PlayerPrefs.SetString("PlayerQuests", "[]");
            PlayerPrefs.SetString("GameProgressState", "{\"CurrentSceneQuestId\": \"QUEST23\"}");
            MainScene.Build();
            QuestSystem = Object.FindObjectOfType<QuestSystem>();
            DialogView = Object.FindObjectOfType<DialogView>();
            Container = (Container)SceneObject.Builder;
            EngineDriver.Run(2, 0.1f);
        }

        protected Quest Quest(QuestIDs id) => QuestSystem.Quests.FirstOrDefault(q => q.QuestData.QuestId == id);

        protected BaseEntityController Entity(string guid) => Container.Resolve<IEntitiesController>().GetEntityOnLocation(guid);

        protected bool Logged(string message) => EngineDriver.Log.Any(l => l.Value == message);

        /// <summary>Presses an answer of the dialog on screen once it can be pressed, and runs until the dialog ends; the bubbles' clips send their events.</summary>
        protected void Answer(int index)
        {
            var answer = DialogView.AnswerButtons[index];
            Assert.True(EngineDriver.RunUntil(() => answer.gameObject.activeInHierarchy && answer.Button.interactable));
            answer.Button.onClick.Invoke();
            EngineDriver.RunUntil(() => DialogView.CurrentDialogButton == null);
        }
    }
}
