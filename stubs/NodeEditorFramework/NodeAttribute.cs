// Stand-in for the Node Editor Framework's NodeAttribute: marks a node class for the editor's menu.
using System;

namespace NodeEditorFramework
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NodeAttribute : Attribute
    {
        public bool Hide { get; }
        public string Path { get; }
        public Type[] LimitToCanvasTypes { get; }

        public NodeAttribute(bool hide, string contextText, params Type[] limitToCanvasTypes)
        {
            Hide = hide;
            Path = contextText;
            LimitToCanvasTypes = limitToCanvasTypes;
        }
    }
}
