/*
 * Quest categories, with None first, so it is the default zero value.
 */
namespace DRARITEC.NodeQuestSystem.Quests.Model
{
    public enum QuestTypes
    {
        None,
        Daily,
        Tutorial,
        Storyline,
        Achievement
    }
}
