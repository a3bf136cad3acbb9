// Stand-in for the Node Editor Framework's NodeEditor: only the canvas that the editor has open.
namespace NodeEditorFramework
{
    public static class NodeEditor
    {
        /// <summary>The canvas open in the editor; null at runtime, where no editor runs.</summary>
        public static NodeCanvas curNodeCanvas;
    }
}
