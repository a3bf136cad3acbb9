/*
 * Exposes one method that returns a System.Type for an action.
 */
using System;

namespace DRARITEC.NodeQuestSystem.Nodes
{
    public interface IGetActionType
    {
        Type GetActionType();
    }
}
