/*
 * Generic base that gives each concrete quest action typed access to its node and to that node's
 * data. TNode is constrained to a QuestNode that carries the same TData.
 */
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.EntitySystem.Models;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Data.Comparators;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.NodeQuestSystem.Data.EntitySystem;
using DRARITEC.NodeQuestSystem.Data.Statistics;
using DRARITEC.NodeQuestSystem.Data.UI;
using DRARITEC.NodeQuestSystem.Extensions;
using DRARITEC.NodeQuestSystem.Nodes;
using DRARITEC.NodeQuestSystem.Nodes.Comparators;
using DRARITEC.NodeQuestSystem.Nodes.UI;
using DRARITEC.NodeQuestSystem.Quests.Model;
using QuestData = DRARITEC.NodeQuestSystem.Data.QuestData;
using DRARITEC.UI;
using UnityDI;
using UniRx;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions
{
    public abstract class QuestAction<TData, TNode> : BaseQuestAction where TData : QuestData
        where TNode : QuestNode<TData>
    {
        /// <summary>
        /// Assigned in each subclass's Init, from Node.QuestData or a clone of it.
        /// </summary>
        public TData QuestData;
        /// <summary>
        /// Set in Init by casting the node that was passed in.
        /// </summary>
        public TNode Node;
    }
}
