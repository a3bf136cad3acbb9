/*
 * Keeps the runtime list of quests, built from node canvases loaded from the Quests resources
 * folder. Each canvas's action nodes are resolved into actions through the DI container, linked to
 * one another, and wrapped in a Quest with fresh InProgress data. Quests are built inside UniRx
 * observables that run one after another and report back through ObserveOnMainThread. StartQuest
 * then starts either the saved stage's state action or the start action. Each LateUpdate starts
 * the current action's next action once the current one is neither executing nor paused and the
 * quest is not skipping. The setter methods look quests up by ID, change their data and raise the
 * matching event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Nodes;
using DRARITEC.NodeQuestSystem.QuestActions;
using DRARITEC.NodeQuestSystem.QuestActions.States;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.NodeQuestSystem.Quests.Model;
using NodeEditorFramework;
using UniRx;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DRARITEC.NodeQuestSystem
{
    /// <summary>
    /// Awake calls DontDestroyOnLoad, so the built quests survive scene changes. Container and
    /// QuestModelKeeper must be set through their [Dependency] properties before any quest is
    /// built.
    /// </summary>
    public class QuestSystem : SceneObject, IQuestSystem
    {
        [Dependency]
        public Container Container { get; set; }
        
        [Dependency]
        public QuestModelKeeper QuestModelKeeper { get; set; }
        
        /// <summary>
        /// Every quest canvas found under Resources/Quests, loaded in Awake. Quest IDs are matched
        /// against this list to find which canvas to build.
        /// </summary>
        private List<QuestSystemCanvasType> _questsInResources;

        /// <summary>
        /// Quests built so far, in build order. GetQuest, LateUpdate and the setters work only on
        /// entries here. Entries are added by InitQuestSync and removed only when an action node
        /// resolves to null.
        /// </summary>
        private List<Quest> _quests;

        /// <summary>
        /// Returns the live list, not a copy, so callers also see quests built later.
        /// </summary>
        public List<Quest> Quests
        {
            get
            {
                return _quests;
            }
        }

        public List<QuestSystemCanvasType> QuestsCanvases
        {
            get
            {
                return _questsInResources;
            }
        }
        
        public event Action<Quest, QuestState> QuestStateChanged;
        public event Action<Quest, QuestStages> QuestStageChanged;
        public event Action<Quest, BaseQuestAction> QuestCurrentActionChanged;
        public event Action<Quest, Boolean> QuestSetPause;
        
        /// <summary>
        /// Returns the first built quest with that ID. It returns null when nothing matches, when
        /// the list is empty, or before Awake has created the list.
        /// </summary>
        Quest GetQuest(QuestIDs questId)
        {
            if (_quests != null && _quests.Count > 0)
            {
                return _quests.FirstOrDefault(x => x.QuestData.QuestId == questId);
            }
            
            return null;
        }

        /// <summary>
        /// Raises the event only when it has subscribers; subclasses can override it to add their
        /// own reaction.
        /// </summary>
        protected virtual void OnQuestStateChanged(Quest quest, QuestState newState)
        {
            if (QuestStateChanged != null)
            {
                QuestStateChanged(quest, newState);
            }
        }
        
        protected virtual void OnQuestStageChanged(Quest quest, QuestStages newStage)
        {
            if (QuestStageChanged != null)
            {
                QuestStageChanged(quest, newStage);
            }
        }
        
        protected virtual void OnQuestCurrentActionChanged(Quest quest, BaseQuestAction newCurrentAction)
        {
            if (QuestCurrentActionChanged != null)
            {
                QuestCurrentActionChanged(quest, newCurrentAction);
            }
        }
        
        /// <summary>
        /// Pauses or resumes every action of the quest, not only the current one, before
        /// QuestSetPause is raised. Listeners therefore see the actions already updated.
        /// </summary>
        protected virtual void OnQuestSetPaused(Quest quest, Boolean isPaused)
        {
            for (int i = 0; i < quest.QuestActions.Count; i++)
            {
                quest.QuestActions[i].SetActionPaused(isPaused);
            }
            
            if (QuestSetPause != null)
            {
                QuestSetPause(quest, isPaused);
            }
        }
        
        /// <summary>
        /// An unknown ID is ignored: no data changes and no event is raised.
        /// </summary>
        public void SetQuestState(QuestIDs questId, QuestState questState)
        {
            var initiedQuest = GetQuest(questId);
            if (initiedQuest != null)
            {
                initiedQuest.QuestData.QuestState = questState;
                OnQuestStateChanged(initiedQuest, questState);
            }
        }
        
        public void SetQuestStage(QuestIDs questId, QuestStages questStage)
        {
            var initiedQuest = GetQuest(questId);
            if (initiedQuest == null)
            {
                return;
            }
            
            initiedQuest.QuestData.QuestStage = questStage;
            OnQuestStageChanged(initiedQuest, questStage);
        }
        
        /// <summary>
        /// Looks the quest up by ID; the overload below takes the Quest itself and skips the
        /// lookup.
        /// </summary>
        public void SetQuestCurrentAction(QuestIDs questId, BaseQuestAction questAction)
        {
            var initiedQuest = GetQuest(questId);
            if (initiedQuest == null)
            {
                return;
            }
            
            initiedQuest.CurrentAction = questAction;
            OnQuestCurrentActionChanged(initiedQuest, questAction);
        }
        
        /// <summary>
        /// Has no null check, so quest must not be null.
        /// </summary>
        public void SetQuestCurrentAction(Quest quest, BaseQuestAction questAction)
        {
            quest.CurrentAction = questAction;
            OnQuestCurrentActionChanged(quest, questAction);
        }
        
        /// <summary>
        /// The flag and all action pause states change first. Only on resume is the current action
        /// started again with StartExecution. Pausing does nothing beyond SetActionPaused.
        /// </summary>
        public void SetQuestPaused(QuestIDs questId, Boolean isPaused)
        {
            var initiedQuest = GetQuest(questId);
            if (initiedQuest == null)
            {
                return;
            }
            
            initiedQuest.IsPaused = isPaused;
            OnQuestSetPaused(initiedQuest, isPaused);
            
            if (isPaused == false && initiedQuest.CurrentAction != null)
            {
                initiedQuest.CurrentAction.StartExecution();
            }
        }
        
        /// <summary>
        /// Builds a new list on each read by projecting each built quest to its QuestData.
        /// </summary>
        public List<QuestData> QuestPairs 
        {
            get
            {
                return _quests.Select(x => x.QuestData).ToList();
            }
        }

        /// <summary>
        /// Resets the built quests and loads the canvases only if none are set yet.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            
            DontDestroyOnLoad(this);

            _quests = new List<Quest>();
            
            if (_questsInResources == null)
            {
                _questsInResources = new List<QuestSystemCanvasType>();
                _questsInResources = Resources.LoadAll<QuestSystemCanvasType>("Quests").ToList();
            }
        }

        /// <summary>
        /// Builds every quest whose saved state is not Finished, one after another, and starts none
        /// of them. IDs without a canvas are logged and skipped. Example: A InProgress, B Finished,
        /// and C InProgress with no canvas gives only A built.
        /// </summary>
        public void InitQuests(List<QuestData> questStates, Action onCompleted)
        {
            var initiedQuests = new List<IObservable<Quest>>();
            var notFinishedQuests = questStates.Where(x => x.QuestState != QuestState.Finished).Select(x => x.QuestId);
            
            foreach (var questId in notFinishedQuests)
            {
                var initiedQuest = _questsInResources.FirstOrDefault(x => x.QuestId == questId);
                if (initiedQuest != null)
                {
                    initiedQuests.Add(InitQuestAsync(initiedQuest));    
                }
                
                else Debug.LogError("[InitQuests] Can't get quest canvas for ID " + questId);
            }

            // Concat subscribes to each observable only after the previous one completes, so the
            // quests are built in list order. An empty list completes at once, and onCompleted is
            // still reached.
            initiedQuests.Concat().ObserveOnMainThread().DoOnCompleted(onCompleted).Subscribe();
        }

        /// <summary>
        /// Builds one quest by ID. onNext receives the built Quest, or null if an action node
        /// resolved to null, before onCompleted runs. If no canvas has this ID, the error is logged
        /// and neither callback runs.
        /// </summary>
        void InitQuest(QuestIDs questId, Action<Quest> onNext, Action onCompleted)
        {
            var initiedQuest = _questsInResources.FirstOrDefault(x => x.QuestId == questId);
            if (initiedQuest != null)
            {
                InitQuestAsync(initiedQuest).ObserveOnMainThread().DoOnCompleted(onCompleted).Subscribe(onNext);
            }
            
            else Debug.LogError("Can't get quest canvas for ID " + questId);
        }
        
        /// <summary>
        /// Wraps InitQuestSync in a cold observable: nothing is built until Subscribe. The build
        /// then runs synchronously inside Subscribe, emits one value and completes. A second
        /// subscription finds the quest already built and returns it.
        /// </summary>
        IObservable<Quest> InitQuestAsync(QuestSystemCanvasType questCanvas)
        {
            IObservable<Quest> initiation = Observable.Create<Quest>(obs =>
            {
                Quest result = InitQuestSync(questCanvas);
                obs.OnNext(result);
                obs.OnCompleted();

                return Disposable.Empty;
            });

            return initiation;
        }

        /// <summary>
        /// Returns the existing quest if one with this ID is already built. Otherwise it creates
        /// the quest with its model, resolves one action per action node, links the actions and
        /// sets the initial pause flag.
        /// </summary>
        Quest InitQuestSync(QuestSystemCanvasType questCanvas)
        {
            Quest instance = _quests.FirstOrDefault(x => x.QuestData.QuestId == questCanvas.QuestId);
            if (instance != null)
            {
                Debug.LogWarning("Quest " + instance.QuestData.QuestId + " already initiated!");
                return instance;
            }
            
            instance = new Quest();
            instance.QuestData = new QuestData() { QuestId = questCanvas.QuestId, QuestState = QuestState.InProgress };
            // The model is null when QuestModelKeeper has none with this ID; the quest is still
            // built.
            instance.QuestModel = QuestModelKeeper.QuestModels.FirstOrDefault(x => x.QuestId == questCanvas.QuestId);
            // Added before actions are built, so that the actions' Init finds it; a failed action
            // takes it out again before null is returned.
            _quests.Add(instance);

            List<BaseQuestAction> baseQuestActions = new List<BaseQuestAction>();
            instance.QuestActions = baseQuestActions;

            BaseQuestAction action = null;
            // Only nodes with an action type add an action; notes and other plain nodes add none.
            foreach (var node in questCanvas.nodes)
            {
                if (node is IGetActionType)
                {
                    Type actionType = ((IGetActionType)node).GetActionType();
                    try
                    {
                        // A resolve exception is logged with the node title and rethrown to the
                        // subscriber of the building observable.
                        action = Container.Resolve(actionType) as BaseQuestAction;
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("Can't resolve action for: " + node.Title + " error: " + e);
                        throw;
                    }
                    
                    if (action != null)
                    {
                        var baseNode = node as BaseQuestNode;
                        // A node with no quest ID of its own takes the canvas's ID before Init
                        // sees it.
                        if (baseNode != null && baseNode.QuestId == QuestIDs.None) baseNode.QuestId = questCanvas.QuestId;
                        action.Init(node);
                    }
                    else
                    {
                        Debug.LogError("QuestSystem: Action for node " + node.name + " is null!");
                        _quests.Remove(instance);
                        return null;
                    }
                    baseQuestActions.Add(action);
                }
            }
            
            // Runs only after every action exists, so each action receives the complete list to
            // find the actions it connects to.
            foreach (var questAction in baseQuestActions)
            {
                questAction.SetActionConnection(baseQuestActions);
            }

            SetInitPauseFlag(instance);
            return instance;
        }

        /// <summary>
        /// Lets subclasses decide whether a newly built quest starts paused; this version leaves it
        /// unpaused.
        /// </summary>
        protected virtual void SetInitPauseFlag(Quest quest)
        {
            quest.IsPaused = false;
        }
        
        /// <summary>
        /// Runs every frame after Update. Example: current action A is neither executing nor
        /// paused, the quest is neither paused nor skipping, and A's NextQuestAction is B, so
        /// B.StartExecution is called. If A has no next action, nothing happens.
        /// </summary>
        void LateUpdate()
        {
            for (int i = 0; i < _quests.Count; i++)
            {
                if (_quests[i].CurrentAction == null || _quests[i].IsPaused)
                {
                    continue;
                }
                
                if (!_quests[i].CurrentAction.IsCurrentlyExecuting && !_quests[i].CurrentAction.IsPaused && !_quests[i].IsSkipping)
                {
                    var action = _quests[i].CurrentAction.NextQuestAction;
                    if (action != null)
                    {
                        action.StartExecution();
                    }
                }
            }
        }

        /// <summary>
        /// Builds the not-Finished quests that are not yet built and have a canvas. After all
        /// builds, it calls StartQuest for each not-Finished quest with its saved stage, then calls
        /// onComplete.
        /// </summary>
        public void StartPlayerQuests(Action onComplete, List<QuestData> questStates)
        {
            // Materialised once, so the completion callback walks the same selection.
            var notFinishedQuests = questStates.Where(x => x.QuestState != QuestState.Finished).ToList();
            var initiedQuests = new List<IObservable<Quest>>();

            foreach (var questData in notFinishedQuests)
            {
                // A missing canvas yields null here; that quest is not built, and StartQuest below
                // logs it.
                var initiedQuest = _questsInResources.FirstOrDefault(x => x.QuestId == questData.QuestId);

                var questStarted = _quests.FirstOrDefault(x => x.QuestData.QuestId == questData.QuestId);
                if (questStarted == null && initiedQuest != null)
                {
                    initiedQuests.Add(InitQuestAsync(initiedQuest));    
                }
            }

            initiedQuests.Concat().ObserveOnMainThread().DoOnCompleted(() =>
            {
                foreach (var questData in notFinishedQuests)
                {
                    // Quests built above take StartQuest's direct path. Null is passed because the
                    // single onComplete follows the loop.
                    StartQuest(null, questData.QuestId, questData.QuestStage);
                }

                if (onComplete != null)
                {
                    onComplete();    
                }
            }).Subscribe();
        }
        
        /// <summary>
        /// Starts a quest at its saved stage, where None means its start action. The quest is built
        /// first if needed, and onComplete runs right after execution is invoked.
        /// </summary>
        public void StartQuest(Action onComplete, QuestIDs questId, QuestStages stage)
        {
            var initiedQuest = _quests.FirstOrDefault(x => x.QuestData.QuestId == questId);
            if (initiedQuest == null)
            {
                // The callbacks capture initiedQuest: onNext assigns it before onCompleted reads
                // it; if the canvas is missing neither runs, and if the quest cannot be built it
                // stays null, so onComplete is never called.
                InitQuest(questId, q =>
                {
                    initiedQuest = q;
                }, () =>
                {
                    if (initiedQuest == null)
                    {
                        return;
                    }
                    InvokeQuestExecution(initiedQuest, stage);
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                });
                return;
            }
            
            InvokeQuestExecution(initiedQuest, stage);
            if (onComplete != null)
            {
                onComplete();
            }
        }

        public void SkipCurrentQuest()
        {
        }
        
        public void SkipTargetQuest()
        {
        }
        
        public void SkipCurrentToTargetQuests()
        {
        }

        /// <summary>
        /// Does nothing for a quest that is already running. With a stage other than None, it picks
        /// the first IStateAction marked IsSaveActive for that stage. With None, it picks the first
        /// StartAction.
        /// </summary>
        void InvokeQuestExecution(Quest initiedQuest, QuestStages stage)
        {
            if (initiedQuest.IsCurrentlyRunning)
            {
                return;
            }
            
            BaseQuestAction questAction;
            
            if (stage != QuestStages.None)
            {
                questAction = (BaseQuestAction)initiedQuest.QuestActions.OfType<IStateAction>().FirstOrDefault(x => x.IsSaveActive && x.QuestStage == stage);
            }
                
            else
            {
                questAction = initiedQuest.QuestActions.FirstOrDefault(x => x is StartAction);
            }
                
            
            // IsCurrentlyRunning is set only after StartExecution returns, so later calls stop at
            // the guard above. If no action matched, the error is logged and the quest stays not
            // running.
            if (questAction != null && !initiedQuest.IsCurrentlyRunning)
            {
                questAction.StartExecution();
                initiedQuest.IsCurrentlyRunning = true;
            }
            
            else
            {
                Debug.LogError("Quest System: Can not find start action for quest: " + initiedQuest.QuestData.QuestId);
            }
        }
    }
}
