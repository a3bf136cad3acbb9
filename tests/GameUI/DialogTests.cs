/*
 * Runs the quest dialog UI frame by frame through the engine driver and checks how speech bubbles,
 * answer buttons and the DialogEnd event behave. The first test starts QUEST1, waits for its first
 * bubble, answers, and expects the quest to log "Simple Action" and never "Reward Action". The
 * second test shows three lines directly through the dialog wrapper and clicks two of the bubbles.
 * It then removes one pooled bubble and expects ShowDialog to throw.
 */
using System;
using System.Collections.Generic;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.QuestActions.Actions;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.Zenratia.UI.Dialog;
using Game.Tests.Quests;
using UnityEngine;
using Xunit;

namespace Game.Tests.GameUI
{
    public class DialogTests : QuestTest
    {
        private static DialogData Line => new DialogData { LocalizationKey = "QUEST1_Dialog_Intro", Btns = new List<string>() };

        [Fact]
        public void TheQuestsDialogIsAnsweredThroughItsBubblesAnimationsAndTheQuestTakesThatBranch()
        {
            var ends = new List<string>();
            // The handler records every string DialogEnd passes, so the assertion below can check
            // both how many times it was raised and with what value.
            DialogView.DialogEnd += ends.Add;
            QuestSystem.StartQuest(null, QuestIDs.QUEST1, QuestStages.None);
            EngineDriver.RunUntil(() => DialogView.CurrentDialogButton != null);
            var bubble = DialogView.CurrentDialogButton;
            EngineDriver.Step();
            // This is read one step after the bubble appears, while it is still animating, so
            // false here means the answers stay hidden until the bubble has played.
            var answersBeforeShown = DialogView.AnswerButtons[0].gameObject.activeSelf;

            Answer(1);
            EngineDriver.RunUntil(() => Logged("Simple Action"));

            Assert.Same(DialogView.DialogButtons[0], bubble);
            Assert.False(answersBeforeShown);
            Assert.Equal(new[] { "Yes", "Not yet" }, DialogView.AnswerButtons.ConvertAll(b => b.Text.text));
            // Exactly one DialogEnd, carrying "1", is expected for the whole quest dialog.
            Assert.Equal(new[] { "1" }, ends);
            Assert.False(bubble.gameObject.activeSelf);
            Assert.True(Logged("Simple Action"));
            Assert.False(Logged("Reward Action"));
        }

        [Fact]
        public void OneClickEndsOneLineAndAWrongBubbleCountThrows()
        {
            var ends = 0;
            DialogView.DialogEnd += _ => ends++;
            Container.Resolve<IShowDialogWrapper>().ShowDialogs(new List<DialogData> { Line, Line, Line }, QuestIDs.QUEST1);
            for (var click = 0; click < 2; click++)
            {
                // Each click waits for the bubble's button to become interactable, so the click
                // lands on a bubble that is fully shown.
                EngineDriver.RunUntil(() => DialogView.CurrentDialogButton?.Button.interactable == true);
                var bubble = DialogView.CurrentDialogButton;
                bubble.Button.onClick.Invoke();
                EngineDriver.RunUntil(() => !bubble.gameObject.activeSelf);
            }
            // Dropping the second pooled bubble leaves the list one short, which makes the
            // ShowDialog call below throw a plain Exception.
            DialogView.DialogButtons.RemoveAt(1);

            // Two clicks end two of the three lines, and the third line is never answered.
            Assert.Equal(2, ends);
            Assert.Throws<Exception>(() => DialogView.ShowDialog(false, Line));
        }
    }
}
