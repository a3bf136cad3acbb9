// Namespaces that the quest system's files import and that hold no types of their own here.
namespace DRARITEC.Core
{
}

namespace DRARITEC.NodeQuestSystem.Canvas.NodeTypes
{
}

namespace DRARITEC.NodeQuestSystem.Conditions
{
}

namespace DRARITEC.NodeQuestSystem.Data.Comparators
{
}

namespace DRARITEC.NodeQuestSystem.Nodes.CommonTypes
{
}

namespace DRARITEC.NodeQuestSystem.Nodes.Comparators
{
}

namespace DRARITEC.Unity.GUIEditor
{
}

namespace DRARITEC.Unity.SceneUtility
{
}

namespace DRARITEC.UnitySafeSingleton
{
}

namespace QuestEditorExample.Data
{
}

namespace QuestEditorExample.NodeEditor
{
}

