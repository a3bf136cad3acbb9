/*
 * Builds the main scene's dependency container. Configuration assets come from Resources and scene
 * components are found among the scene's root objects. Services are registered as types for the
 * container to construct. Quest actions and condition controllers get providers instead. Setting
 * SceneObject.Builder at the end hands the filled container to the scene's objects. One frame
 * after start, the game controller is resolved from the same container and sent to the main menu.
 */
using System.Collections;
using System.Linq;
using Assets.Plugins.DRARITEC.EntitySystem;
using Assets.Scripts.Controllers;
using Assets.Scripts.ScriptableObjects;
using DRARITEC.CurrencySystem;
using DRARITEC.Audio;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.NodeQuestSystem;
using DRARITEC.NodeQuestSystem.QuestActions.Actions;
using DRARITEC.NodeQuestSystem.QuestActions.Adders;
using DRARITEC.NodeQuestSystem.QuestActions.Comparators;
using DRARITEC.NodeQuestSystem.QuestActions.Comparators.Conditions;
using DRARITEC.NodeQuestSystem.QuestActions.EntitySystem;
using DRARITEC.NodeQuestSystem.QuestActions.States;
using DRARITEC.NodeQuestSystem.QuestActions.Statistics;
using DRARITEC.NodeQuestSystem.QuestActions.UI;
using DRARITEC.NodeQuestSystem.Quests.Model;
using DRARITEC.ScenesSystem;
using DRARITEC.UI;
using DRARITEC.Zenratia.Config;
using DRARITEC.Zenratia.Core.Saves;
using DRARITEC.Zenratia.EntityController;
using DRARITEC.Zenratia.Purchasing;
using DRARITEC.Zenratia.Quests;
using DRARITEC.Zenratia.Statisctics;
using DRARITEC.Zenratia.Wrappers;
using UnityDI;
using UnityDI.Providers;
using UnityDI.SceneObjectBinding;
using UnityDI.SceneObjectBinding.Installers;
using UnityEngine;

namespace DRARITEC.Zenratia
{
    /// <summary>
    /// The composition root of MainScene: registers the game's services and the scene's objects in a new
    /// container and makes that container the builder of every SceneObject. It wakes before the objects
    /// it registers.
    /// </summary>
    public class GameSceneInstaller : SceneInstaller
    {
        /// <summary>
        /// Kept from InstallBindings so that Start can resolve the game controller from the same
        /// container.
        /// </summary>
        private Container _container;

        protected override void InstallBindings(Container container)
        {
            _container = container;
            // Looked up once, then registered both as IQuestSystem and as its concrete type, so
            // both keys hold this same object.
            var questSystem = FindInScene<ZenratiaQuestSystem>();
            // Assets and scene components go in as ready instances, while RegisterType entries
            // leave construction to the container. Some types are listed once per key they must
            // answer: EntitiesController under itself and two abstractions, ZenratiaDialogWrapper
            // under three interfaces, and GameSaveController and ZenratiaStatisticsController
            // under themselves and an interface. The container also registers itself, so an
            // injected object can resolve further objects from it.
            container
                .RegisterInstance(Resources.Load<UISystemModelKeeper>("UI/UISystemModelKeeper"))
                .RegisterInstance(Resources.Load<ScenesModelKeeper>("ScenesSystem/ScenesModelKeeper"))
                .RegisterInstance(FindInScene<BaseUIController>())
                .RegisterType<AudioSettings>()
                .RegisterType<EntitiesController>()
                .RegisterType<BaseEntitiesController, EntitiesController>()
                .RegisterType<IEntitiesController, EntitiesController>()
                .RegisterType<IPrefabManager, PrefabManager>()
                .RegisterInstance<ILocationController>(FindInScene<LocationController>())
                .RegisterInstance(container)
                .RegisterInstance(Resources.Load<QuestModelKeeper>("QuestSystem/QuestModelKeeper"))
                .RegisterInstance<IQuestSystem>(questSystem)
                .RegisterInstance(questSystem)
                .RegisterInstance(Resources.Load<LocationsConfig>("Config/Locations"))
                .RegisterInstance(Resources.Load<QuestsRunOrderConfig>("Config/QuestsRunOrder"))
                .RegisterInstance(Resources.Load<FreeGameConfig>("Config/FreeGame"))
                .RegisterInstance(Resources.Load<PurchaseReward>("Config/PurchaseReward"))
                .RegisterInstance(Resources.Load<CurrencyModelKeeper>("CurrencySystem/CurrencyModelKeeper"))
                .RegisterType<UserState>()
                .RegisterType<GameController>()
                .RegisterType<RewardController>()
                .RegisterType<GradeController>()
                .RegisterType<ExpirablesFactory>()
                .RegisterType<PurchaseManager>()
                .RegisterType<DRARITEC.LabyrinthGenerator.LabyrinthGenerator>()
                .RegisterType<GameSaveController>()
                .RegisterType<ISaveSystem, GameSaveController>()
                .RegisterType<ZenratiaStatisticsController>()
                .RegisterType<IStatisticsController, ZenratiaStatisticsController>()
                .RegisterType<IStateWrapper, ZenratiaStateWrapper>()
                .RegisterType<IShowDialogWrapper, ZenratiaDialogWrapper>()
                .RegisterType<IConditionDialogShowWrapper, ZenratiaDialogWrapper>()
                .RegisterType<IZenratiaDialogWrapper, ZenratiaDialogWrapper>()
                .RegisterType<PauseController>()
                .RegisterType<UnlockController>()
                .RegisterType<ICurrentCharacterController, CurrentCharacterController>();
            // Quest actions and condition controllers are registered through providers rather than
            // as plain types.
            RegisterQuestActions(container);
            RegisterQuestConditions(container);
            // Set last, after every binding exists, so SceneObjects built from now on are injected
            // from the complete container.
            SceneObject.Builder = container;
        }

        /// <summary>
        /// Each quest node gets its own action, so every resolve of an action type makes a new one.
        /// </summary>
        private static void RegisterQuestActions(Container container)
        {
            // Registers one provider for each of the 25 action types the quest graph can create.
            container
                .RegisterProvider(new ActivatorObjectProvider<StartAction>())
                .RegisterProvider(new ActivatorObjectProvider<SaveStateAction>())
                .RegisterProvider(new ActivatorObjectProvider<FinishAction>())
                .RegisterProvider(new ActivatorObjectProvider<SimpleAction>())
                .RegisterProvider(new ActivatorObjectProvider<DebugAction>())
                .RegisterProvider(new ActivatorObjectProvider<DelayAction>())
                .RegisterProvider(new ActivatorObjectProvider<DialogShowAction>())
                .RegisterProvider(new ActivatorObjectProvider<ConditionDialogShowAction>())
                .RegisterProvider(new ActivatorObjectProvider<ActivateQuestAction>())
                .RegisterProvider(new ActivatorObjectProvider<AchievementAction>())
                .RegisterProvider(new ActivatorObjectProvider<GoToPointAction>())
                .RegisterProvider(new ActivatorObjectProvider<PauseAction>())
                .RegisterProvider(new ActivatorObjectProvider<PauseImmuneSetterAction>())
                .RegisterProvider(new ActivatorObjectProvider<RewardAction>())
                .RegisterProvider(new ActivatorObjectProvider<UnlockEntityAction>())
                .RegisterProvider(new ActivatorObjectProvider<KillEntityAction>())
                .RegisterProvider(new ActivatorObjectProvider<SetEntityStateAction>())
                .RegisterProvider(new ActivatorObjectProvider<SpawnEntityAction>())
                .RegisterProvider(new ActivatorObjectProvider<SpawnControllerEntityAction>())
                .RegisterProvider(new ActivatorObjectProvider<StartEntityStateExecutionAction>())
                .RegisterProvider(new ActivatorObjectProvider<SendStatisticsAction>())
                .RegisterProvider(new ActivatorObjectProvider<WindowActQuestAction>())
                .RegisterProvider(new ActivatorObjectProvider<AdderAction>())
                .RegisterProvider(new ActivatorObjectProvider<AdvancedAdderAction>())
                .RegisterProvider(new ActivatorObjectProvider<ComparatorAction>());
        }

        /// <summary>
        /// Each container of a comparator, and each condition in it, gets its own controller, which
        /// listens to the scene's systems.
        /// </summary>
        private void RegisterQuestConditions(Container container)
        {
            // Not static like the action list: it needs the installer's scene to find the scenes
            // system among the root objects. It then adds the container controller and 13
            // condition controllers as providers.
            container
                .RegisterInstance<IScenesSystem>(FindInScene<ScenesSystemController>())
                .RegisterProvider(new ActivatorObjectProvider<ContainerController>())
                .RegisterProvider(new ActivatorObjectProvider<EntityEnterTriggerCountConditionController>())
                .RegisterProvider(new ActivatorObjectProvider<EntityFinishStateConditionController>())
                .RegisterProvider(new ActivatorObjectProvider<EntityInteractedConditionController>())
                .RegisterProvider(new ActivatorObjectProvider<GoToEntityConditionController>())
                .RegisterProvider(new ActivatorObjectProvider<GoToPointConditionController>())
                .RegisterProvider(new ActivatorObjectProvider<KillEntityConditionController>())
                .RegisterProvider(new ActivatorObjectProvider<QuestChangeStageConditionController>())
                .RegisterProvider(new ActivatorObjectProvider<SelectEntityIdConditionController>())
                .RegisterProvider(new ActivatorObjectProvider<SimpleConditionController>())
                .RegisterProvider(new ActivatorObjectProvider<SpawnEntityConditionController>())
                .RegisterProvider(new ActivatorObjectProvider<TriggerStayConditionController>())
                .RegisterProvider(new ActivatorObjectProvider<WaitForSceneConditionController>())
                .RegisterProvider(new ActivatorObjectProvider<WaitForWindowConditionController>());
        }

        /// <summary>
        /// Once the scene's objects have started (the location has placed its entities), the main menu
        /// opens; a level's quest starts with the level.
        /// </summary>
        private IEnumerator Start()
        {
            // Yielding null resumes on the next frame, after the Start of each object active in
            // the first frame.
            yield return null;
            // The game controller is resolved from the stored container when it is needed, not
            // injected into the installer.
            _container.Resolve<GameController>().GoToMainMenu();
        }

        /// <summary>
        /// Searches each root object of the installer's scene, the roots themselves and inactive
        /// children included. It returns the first match in root order, or null; objects in other
        /// loaded scenes are never found.
        /// </summary>
        private T FindInScene<T>() where T : Component
        {
            return gameObject.scene.GetRootGameObjects().Select(r => r.GetComponentInChildren<T>(true)).FirstOrDefault(c => c != null);
        }
    }
}
