// Namespaces that the game's files import and that hold no types in the build yet.
namespace DRARITEC.Zenratia.Quests.QuestNodes.Conditions
{
}
