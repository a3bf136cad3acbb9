using System;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Quests;
using NodeEditorFramework;

namespace DRARITEC.NodeQuestSystem.Nodes
{
    /// <summary>
    /// Base of the quest nodes: the canvas that holds the node and the quest the node belongs to,
    /// which is the canvas's quest unless one is set.
    /// </summary>
    [Serializable]
    public abstract class BaseQuestNode : Node
    {
        [NonSerialized]
        private QuestSystemCanvasType _questCanvas;

        private QuestIDs _questId;

        public abstract QuestData BaseQuestData { get; }

        /// <summary>
        /// The canvas that loaded the node, else the one open in the editor.
        /// </summary>
        public QuestSystemCanvasType QuestCanvas
        {
            get { return _questCanvas ?? NodeEditor.curNodeCanvas as QuestSystemCanvasType; }
            internal set { _questCanvas = value; }
        }

        public QuestIDs QuestId
        {
            get
            {
                if (_questId == QuestIDs.None && QuestCanvas != null)
                {
                    return QuestCanvas.QuestId;
                }
                return _questId;
            }
            set { _questId = value; }
        }
    }
}
