using System;
using System.Collections.Generic;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.QuestActions.Actions;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.Zenratia.UI.Dialog;
using Game.Tests.Quests;
using UnityEngine;
using Xunit;
using AnimationEvent = DRARITEC.Zenratia.UI.Dialog.AnimationEvent;

namespace Game.Tests.GameUI
{
    public class DialogTests : QuestTest
    {
        private static DialogData Line => new DialogData { LocalizationKey = "QUEST1_Dialog_Intro", Btns = new List<string>() };

        [Fact]
        public void TheQuestsDialogShowsItsAnswersOnceItsBubbleIsShown()
        {
            var ends = new List<string>();
            DialogView.DialogEnd += ends.Add;
            QuestSystem.StartQuest(null, QuestIDs.QUEST1, QuestStages.None);
            EngineDriver.RunUntil(() => DialogView.CurrentDialogButton != null);
            var bubble = DialogView.CurrentDialogButton;
            EngineDriver.Step();
            var answersBeforeShown = DialogView.AnswerButtons[0].gameObject.activeSelf;

            bubble.ReportFromAnimation(AnimationEvent.ShowEnd);
            EngineDriver.Step();

            Assert.Same(DialogView.DialogButtons[0], bubble);
            Assert.True(bubble.gameObject.activeSelf);
            Assert.False(answersBeforeShown);
            Assert.Equal(new[] { "Yes", "Not yet" }, DialogView.AnswerButtons.ConvertAll(b => b.Text.text));
            Assert.True(DialogView.AnswerButtons.TrueForAll(b => b.gameObject.activeSelf && !b.Button.interactable));
            Answer(1);
            Assert.Equal(new[] { "1" }, ends);
            Assert.False(bubble.gameObject.activeSelf);
        }

        [Fact]
        public void OneClickEndsOneLineAndAWrongBubbleCountThrows()
        {
            var ends = 0;
            DialogView.DialogEnd += _ => ends++;
            Container.Resolve<IShowDialogWrapper>().ShowDialogs(new List<DialogData> { Line, Line, Line }, QuestIDs.QUEST1);
            for (var click = 0; click < 2; click++)
            {
                DialogView.CurrentDialogButton.ReportFromAnimation(AnimationEvent.ShowEnd);
                EngineDriver.Step();
                var bubble = DialogView.CurrentDialogButton;
                bubble.Button.onClick.Invoke();
                EngineDriver.Step();
                bubble.ReportFromAnimation(AnimationEvent.HideEnd);
                EngineDriver.Step();
            }
            DialogView.DialogButtons.RemoveAt(1);

            Assert.Equal(2, ends);
            Assert.Throws<Exception>(() => DialogView.ShowDialog(false, Line));
        }
    }
}
