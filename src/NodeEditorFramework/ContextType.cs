/*
 * Context kinds: node, canvas and toolbar.
 */
namespace NodeEditorFramework
{
    public enum ContextType
    {
        Node,
        Canvas,
        Toolbar
    }
}
