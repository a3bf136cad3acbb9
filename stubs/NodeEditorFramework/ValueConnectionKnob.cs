// Stand-in for the Node Editor Framework's ValueConnectionKnob: a knob whose connections are value knobs.
namespace NodeEditorFramework
{
    public class ValueConnectionKnob : ConnectionKnob
    {
        public new ValueConnectionKnob connection(int index)
        {
            return connections[index] as ValueConnectionKnob;
        }
    }
}
