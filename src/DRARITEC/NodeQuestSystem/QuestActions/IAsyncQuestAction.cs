/*
 * Callback an async quest action receives when its operation completes.
 */
namespace DRARITEC.NodeQuestSystem.QuestActions
{
    public interface IAsyncQuestAction
    {
        void OnAsyncOperationComplete();
    }
}
