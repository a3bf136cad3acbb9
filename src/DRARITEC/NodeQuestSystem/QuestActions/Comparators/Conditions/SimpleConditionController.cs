namespace DRARITEC.NodeQuestSystem.QuestActions.Comparators.Conditions
{
    /// <summary>
    /// Met as soon as it is checked.
    /// </summary>
    public class SimpleConditionController : BaseConditionController
    {
        public override void Subscribe()
        {
        }

        public override void Unsubscribe()
        {
        }

        public override void CheckOnInit()
        {
            OnConditionFullfilled();
        }
    }
}
