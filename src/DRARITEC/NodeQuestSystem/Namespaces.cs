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

namespace DRARITEC.NodeQuestSystem.Data.States
{
}

namespace DRARITEC.NodeQuestSystem.Data.States.Views
{
}

namespace DRARITEC.NodeQuestSystem.Nodes.CommonTypes
{
}

namespace DRARITEC.NodeQuestSystem.Utilities
{
}

namespace DRARITEC.GuidSystem
{
}

namespace DRARITEC.StorageSystem
{
}

namespace DRARITEC.StorageSystem.Loaders
{
}

namespace DRARITEC.VectorUI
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

