// Stand-in for the Node Editor Framework's ConnectionKnob: a port drawn as a knob on the node's side.
namespace NodeEditorFramework
{
    public class ConnectionKnob : ConnectionPort
    {
        /// <summary>Places the knob beside the last drawn GUI row; there is no drawing here.</summary>
        public void SetPosition()
        {
        }
    }
}
