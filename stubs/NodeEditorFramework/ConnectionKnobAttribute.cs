// Stand-in for the Node Editor Framework's ConnectionKnobAttribute: describes a knob that a node builds,
// from a field it marks or through Node.CreateConnectionKnob. Side and position only place the knob
// in the editor's drawing, which this stand-in does not do.
using System;

namespace NodeEditorFramework
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ConnectionKnobAttribute : Attribute
    {
        public string Name { get; }
        public Direction Direction { get; }
        public string StyleID { get; }
        public ConnectionCount MaxConnectionCount { get; }

        public ConnectionKnobAttribute(string name, Direction direction, string styleID,
            ConnectionCount maxConnectionCount = ConnectionCount.Multi, NodeSide nodeSide = NodeSide.Left, float nodeSidePos = 0f)
        {
            Name = name;
            Direction = direction;
            StyleID = styleID;
            MaxConnectionCount = maxConnectionCount;
        }
    }
}
