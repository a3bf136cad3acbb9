// Stand-in for the Node Editor Framework's NodeCanvas: a ScriptableObject holding the nodes of a graph.
// A canvas loads with Resources.Load / LoadAll from a .json file under Resources/:
//   {
//     "$script": "MyCanvasType",                  (the canvas class, a NodeCanvas subclass)
//     "SomeCanvasField": 1,                       (the canvas's own serialized fields)
//     "nodes": [
//       { "$script": "MyNode", "NodeGuid": "start", "SomeNodeField": "x" },
//       { "$script": "OtherNode", "NodeGuid": "next", "dynamicConnectionPorts": [ { "direction": "Out" } ] }
//     ],
//     "connections": [
//       { "fromNode": "start", "fromKnob": "outputKnob", "toNode": "next", "toKnob": "inputKnob" }
//     ]
//   }
// Each node reads its serialized fields under Unity's rule; its knob fields are built from their
// attributes, a dynamic port entry is a ValueConnectionKnob (name, direction, styleID,
// maxConnectionCount). A knob is named by its field, or a dynamic port by its index ("0"). A node
// without a NodeGuid gets a new one.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace NodeEditorFramework
{
    public class NodeCanvas : ScriptableObject
    {
        public List<Node> nodes = new List<Node>();

        [SerializeField] private List<SavedConnection> connections = new List<SavedConnection>();

        /// <summary>Told by a node after an edit in its GUI; the editor recalculates from there.</summary>
        public virtual void OnNodeChange(Node node)
        {
        }

        /// <summary>Sent when the canvas is created or loaded: connects the saved connections (a subclass calls base).</summary>
        protected virtual void Awake()
        {
            var byGuid = new Dictionary<string, Node>();
            foreach (var node in nodes)
            {
                if (byGuid.ContainsKey(node.NodeGuid))
                    throw new InvalidDataException("Two nodes with guid " + node.NodeGuid + " in canvas " + name);
                byGuid[node.NodeGuid] = node;
            }
            foreach (var c in connections)
                FindNode(byGuid, c.fromNode).FindPort(c.fromKnob).ApplyConnection(FindNode(byGuid, c.toNode).FindPort(c.toKnob));
        }

        private Node FindNode(Dictionary<string, Node> byGuid, string guid)
        {
            return byGuid.TryGetValue(guid, out var node) ? node : throw new InvalidDataException("No node with guid " + guid + " in canvas " + name);
        }

        [Serializable]
        private sealed class SavedConnection
        {
            public string fromNode;
            public string fromKnob;
            public string toNode;
            public string toKnob;
        }
    }
}
