/*
 * Fires the condition when the scenes system finishes loading the configured scene. With
 * CheckSceneOnInit set, CheckOnInit passes the current scene id through the same handler, so a
 * scene that is already loaded counts at once.
 */
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.ScenesSystem;
using UnityDI;

namespace DRARITEC.NodeQuestSystem.QuestActions.Comparators.Conditions
{
    /// <summary>
    /// Met when the scene has loaded, or at once with CheckSceneOnInit when it is the current one.
    /// </summary>
    public class WaitForSceneConditionController : BaseConditionController
    {
        [Dependency]
        public IScenesSystem ScenesSystem { get; set; }

        private WaitForSceneCondition Data => (WaitForSceneCondition)Condition;

        public override void Subscribe()
        {
            ScenesSystem.SceneEndLoading += OnSceneLoaded;
        }

        public override void Unsubscribe()
        {
            ScenesSystem.SceneEndLoading -= OnSceneLoaded;
        }

        public override void CheckOnInit()
        {
            if (Data.CheckSceneOnInit)
                OnSceneLoaded(ScenesSystem.GetCurrentSneneId());
        }

        private void OnSceneLoaded(SceneId sceneId)
        {
            // Both the init check and the load events end here, so the matching rule lives in one
            // place.
            if (sceneId == Data.SceneId)
                OnConditionFullfilled();
        }
    }
}
