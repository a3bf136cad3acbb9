/*
 * Fills one quest entry in the task list and starts that quest on request. Init searches the
 * quest's node canvas for the reward node and for the location entity in the comparator's
 * conditions. It prepares a NotStarted QuestData and decides whether the start button is enabled.
 * StartQuest sets the player's location and adds the quest to the player's quests when needed. It
 * then reinitialises and starts the quest system and swaps the open windows for the pre-fight
 * window.
 */
using DRARITEC.CurrencySystem;
using DRARITEC.Zenratia.Quests;
using DRARITEC.Zenratia.Quests.QuestNodes.Conditions;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.NodeQuestSystem.Nodes.Actions;
using DRARITEC.NodeQuestSystem.Nodes.Comparators;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.NodeQuestSystem.Quests.Model;
using DRARITEC.UI;
using System;
using System.Linq;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using UnityEngine.UI;

namespace DRARITEC.Zenratia.UI
{
    public class Task : SceneObject
    {
        #region UiPrivates
        [SerializeField] private Button _startQuestBtn;
        [SerializeField] private Image _rewardIcon;
        [SerializeField] private Text _description;
        [SerializeField] private Text _rewardValue;
        #endregion

        private QuestData _questData;
        private EntitySystem.EntityIDs _locationQuest;
        [Dependency] public CurrencyModelKeeper CurrencyModelKeeper { get; set; }
        [Dependency] public BaseUIController UiController { get; set; }
        [Dependency] public UserState UserState { get; set; }
        [Dependency] public ZenratiaQuestSystem QuestSystem { get; set; }

        public void Init(QuestSystemCanvasType quest, QuestModel questModel)
        {
            // Matching uses the exact runtime type, so a node of a RewardNode subclass is not
            // found.
            var rewardNode = (RewardNode)quest.nodes.Find(n => n.GetType() == typeof(RewardNode));
            _rewardValue.text = rewardNode.QuestData.Value.ToString();

            // Only the first condition container of the first ComparatorNode is searched for the
            // location.
            var conditions = ((ComparatorNode)quest.nodes.Find(n => n.GetType() == typeof(ComparatorNode))).
                QuestData.ConditionContainers[0].Conditions;

            _locationQuest = ((SelectEntityIdCondition)conditions.Find(c => c.GetType() == typeof(SelectEntityIdCondition))).EntityId;
            // The entry is always built at QUEST1_Start and NotStarted, whatever progress the
            // player has saved for this quest.
            _questData = new QuestData
            {
                QuestId = rewardNode.QuestId,
                QuestStage = QuestStages.QUEST1_Start,
                QuestState = QuestState.NotStarted
            };
            _rewardIcon.sprite = CurrencyModelKeeper.CurrencyModels.Find(m => m.CurrencyId == rewardNode.QuestData.Currency).Icon;
            _description.text = questModel.Comment;

            // Daily quests are always startable, and Tutorial quests keep the button's prefab
            // setting. Any other type needs a player entry for this quest that is InProgress.
            if (questModel.QuestType == QuestTypes.Daily)
            {
                _startQuestBtn.interactable = true;
            }
            else if (questModel.QuestType != QuestTypes.Tutorial)
            {
                var quest1 = UserState.PlayerQuests.Find(pq => pq.QuestId == quest.QuestId);
                _startQuestBtn.interactable = quest1 != null && quest1.QuestState == QuestState.InProgress;
            }
        }

        public void StartQuest()
        {
            // The location is stored first, before the quest system is reinitialised and started
            // with the player's quests.
            UserState.GameProgressState.CurrentLocationType = _locationQuest;

            // The fresh entry is added only when the player has no unfinished entry of this quest,
            // so a quest in progress keeps its one entry; a finished one gets a fresh entry.
            if (!UserState.PlayerQuests.Exists(q => q.QuestId == _questData.QuestId && q.QuestState != QuestState.Finished))
            {
                UserState.PlayerQuests.Add(_questData);
            }

            QuestSystem.InitQuests(UserState.PlayerQuests,
                () =>
                {
                    UnityEngine.Debug.Log("#@_InitQuest");
                });

            QuestSystem.StartPlayerQuests(() => 
            { 
                UnityEngine.Debug.Log("#@_StartQuest"); 
            }, QuestSystem.QuestPairs);

            // MapWindow is closed by id, then whichever window is last open is closed, before
            // PreFightWindow opens.
            UiController.CloseWindow(WindowId.MapWindow);
            UiController.CloseLastWindow();
            UiController.OpenWindow(WindowId.PreFightWindow, false, true);
        }
    }
}
