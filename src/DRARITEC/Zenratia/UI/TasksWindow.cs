/*
 * Lists quests of one category, chosen by three toggles, as Task entries under a content
 * transform. Each Select method ignores its toggle turning off. Otherwise it destroys the entries
 * built before, filters the quest models by type and builds one Task per matching quest canvas.
 * Opening the window runs the daily selection. The _tasks list holds every entry made, so the next
 * rebuild can remove it.
 */
using System.Collections.Generic;
using DRARITEC.Zenratia.Quests;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Quests.Model;
using DRARITEC.UI;
using UnityDI;
using UnityEngine;
using UnityEngine.UI;

namespace DRARITEC.Zenratia.UI
{
    public class TasksWindow : BaseWindow
    {
        #region UiPrivates
        [SerializeField] private Transform _content;
        [SerializeField] private Task _taskBtn;
        [SerializeField] private Toggle _dailyTgl;
        [SerializeField] private Toggle _questTgl;
        [SerializeField] private Toggle _achivTgl;
        #endregion

        [Dependency] public UserState UserState { get; set; }
        [Dependency] public QuestModelKeeper QuestModelKeeper { get; set; }
        [Dependency] public ZenratiaQuestSystem QuestSystem { get; set; }

        /// <summary>
        /// Holds every instantiated entry so ClearTasks can destroy the whole set on the next
        /// rebuild.
        /// </summary>
        private readonly List<GameObject> _tasks = new List<GameObject>();

        protected override void OnOpenAction()
        {
            // The list is built only if the daily toggle is already on, since SelectTypeDaily
            // returns early otherwise.
            SelectTypeDaily();
        }

        protected override void OnCloseAction()
        {
        }

        protected override void OnHideAction(bool isHided)
        {
        }

        protected override void OnBlockAction(bool isBlocked)
        {
        }

        public override void OnCustomAction(string action)
        {
        }

        private void ClearTasks()
        {
            // Unity's Destroy takes effect at the end of the frame, but the list is emptied at
            // once, so the new entries are tracked separately from the old ones.
            _tasks.ForEach(Destroy);
            _tasks.Clear();
        }

        private void InitTasks(List<QuestModel> questModels)
        {
            var actualQuests = new List<QuestSystemCanvasType>();
            // Entries follow the order of QuestsCanvases, not of the models. A canvas with no
            // model of the chosen type is skipped, and a model with no canvas produces no entry.
            foreach (var quest in QuestSystem.QuestsCanvases)
            {
                if (questModels.Find(d => d.QuestId == quest.QuestId) != null)
                {
                    actualQuests.Add(quest);
                }
            }
            foreach (var quest in actualQuests)
            {
                var task = Instantiate(_taskBtn, _content);
                var model = questModels.Find(d => d.QuestId == quest.QuestId);
                task.Init(quest,model);

                _tasks.Add(task.gameObject);
            }
        }

        public void SelectTypeDaily()
        {
            // Returning while the toggle is off means only turning a toggle on rebuilds the list.
            if (!_dailyTgl.isOn)
            {
                return;
            }

            ClearTasks();
            var questModels = QuestModelKeeper.QuestModels.FindAll(q => q.QuestType == QuestTypes.Daily);
            InitTasks(questModels);
        }

        public void SelectTypeQuest()
        {
            if (!_questTgl.isOn)
            {
                return;
            }

            ClearTasks();
            // The quest tab lists Storyline quests; daily and achievement tabs filter their own
            // types.
            var questModels = QuestModelKeeper.QuestModels.FindAll(q => q.QuestType == QuestTypes.Storyline);
            InitTasks(questModels);
        }

        public void SelectTypeAchiv()
        {
            if (!_achivTgl.isOn)
            {
                return;
            }

            ClearTasks();
            var questModels = QuestModelKeeper.QuestModels.FindAll(q => q.QuestType == QuestTypes.Achievement);
            InitTasks(questModels);
        }
    }
}
