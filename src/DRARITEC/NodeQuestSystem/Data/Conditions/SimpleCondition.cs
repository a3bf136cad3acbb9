namespace DRARITEC.NodeQuestSystem.Data.Conditions
{
    /// <summary>
    /// A condition that holds as soon as it is checked; SimpleCondTest is a note.
    /// </summary>
    public class SimpleCondition : Condition
    {
        public string SimpleCondTest;
    }
}
