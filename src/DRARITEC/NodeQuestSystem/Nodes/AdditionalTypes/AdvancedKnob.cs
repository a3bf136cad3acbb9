/*
 * Pairs one dynamic input knob with its row label and its '-' button state.
 */
using NodeEditorFramework;

namespace DRARITEC.NodeQuestSystem.Nodes.AdditionalTypes
{
    public class AdvancedKnob
    {
        public bool IsButtonPressed;
        public string KnobLabel;
        public ValueConnectionKnob Knob;
    }
}
