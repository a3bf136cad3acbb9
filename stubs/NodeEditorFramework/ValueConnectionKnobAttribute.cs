// Stand-in for the Node Editor Framework's ValueConnectionKnobAttribute: a knob that carries values of
// the connection type named by its style ID; Node builds a ValueConnectionKnob from it.
namespace NodeEditorFramework
{
    public class ValueConnectionKnobAttribute : ConnectionKnobAttribute
    {
        public ValueConnectionKnobAttribute(string name, Direction direction, string type,
            ConnectionCount maxConnectionCount = ConnectionCount.Multi, NodeSide nodeSide = NodeSide.Left, float nodeSidePos = 0f)
            : base(name, direction, type, maxConnectionCount, nodeSide, nodeSidePos)
        {
        }
    }
}
