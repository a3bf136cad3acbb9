using DRARITEC.ScenesSystem;

namespace DRARITEC.NodeQuestSystem.Data.Conditions
{
    /// <summary>
    /// Met when the scene has loaded, or at once with CheckSceneOnInit when it is the current one.
    /// </summary>
    public class WaitForSceneCondition : Condition
    {
        public SceneId SceneId;
        public bool CheckSceneOnInit;
    }
}
