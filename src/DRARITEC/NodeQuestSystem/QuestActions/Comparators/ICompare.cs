/*
 * Chooses one output knob from a list according to a comparison.
 */
using System.Collections.Generic;
using NodeEditorFramework;

namespace DRARITEC.NodeQuestSystem.QuestActions.Comparators
{
    public interface ICompare
    {
        ValueConnectionKnob GetOuputKnobByCompare(List<ConnectionKnob> outputKnobs);
    }
}
