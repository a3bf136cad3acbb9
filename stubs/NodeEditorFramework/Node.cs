// Stand-in for the Node Editor Framework's Node: a ScriptableObject with a unique, saved NodeGuid, knob
// fields built from their [ConnectionKnob]/[ValueConnectionKnob] attributes when the node is created or
// loaded, and dynamic ports. Its GUI members draw nothing, since there is no editor here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace NodeEditorFramework
{
    public abstract class Node : ScriptableObject
    {
        /// <summary>Unique per node and saved with it; the canvas file links nodes by it.</summary>
        public string NodeGuid;

        public Color backgroundColor = Color.white;

        public List<ConnectionPort> dynamicConnectionPorts = new List<ConnectionPort>();

        public abstract string GetID { get; }

        public virtual string Title => GetID;

        public virtual Vector2 DefaultSize => new Vector2(200, 100);

        public virtual Vector2 MinSize => new Vector2(100, 50);

        public virtual bool AutoLayout => false;

        public virtual string Tooltip => string.Empty;

        public virtual string HelpUrl => string.Empty;

        public virtual bool AllowRecursion => false;

        /// <summary>Creates a node the way the editor does: knobs built, then OnCreate, then added to the canvas.</summary>
        public static T Create<T>(NodeCanvas canvas) where T : Node
        {
            var node = CreateInstance<T>();
            node.OnCreate();
            if ((object)canvas != null)
                canvas.nodes.Add(node);
            return node;
        }

        public virtual void NodeGUI()
        {
        }

        protected virtual void OnCreate()
        {
        }

        protected virtual void OnEnable()
        {
        }

        public virtual void Refresh()
        {
        }

        public virtual void CopyParams(Node node)
        {
        }

        public virtual bool Calculate()
        {
            return true;
        }

        public ConnectionKnob CreateConnectionKnob(ConnectionKnobAttribute attribute)
        {
            var knob = CreateKnob(attribute);
            dynamicConnectionPorts.Add(knob);
            return knob;
        }

        public void DeleteConnectionPort(ConnectionPort port)
        {
            port.ClearConnections();
            dynamicConnectionPorts.Remove(port);
        }

        /// <summary>A knob field by name, or a dynamic port by its index.</summary>
        internal ConnectionPort FindPort(string knob)
        {
            var port = int.TryParse(knob, out var index)
                ? dynamicConnectionPorts.ElementAtOrDefault(index)
                : KnobFields().FirstOrDefault(f => f.Name == knob)?.GetValue(this) as ConnectionPort;
            return port ?? throw new InvalidDataException("No knob '" + knob + "' on node " + NodeGuid + " (" + GetType().Name + ")");
        }

        /// <summary>Sent when the node is created or loaded, with its saved fields already set.</summary>
        private void Awake()
        {
            if (string.IsNullOrEmpty(NodeGuid))
                NodeGuid = Guid.NewGuid().ToString();
            foreach (var field in KnobFields())
                field.SetValue(this, CreateKnob(field.GetCustomAttribute<ConnectionKnobAttribute>()));
            foreach (var port in dynamicConnectionPorts)
                port.body = this;
        }

        private IEnumerable<FieldInfo> KnobFields()
        {
            return GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.IsDefined(typeof(ConnectionKnobAttribute), true));
        }

        private ConnectionKnob CreateKnob(ConnectionKnobAttribute attribute)
        {
            var knob = attribute is ValueConnectionKnobAttribute ? new ValueConnectionKnob() : new ConnectionKnob();
            knob.name = attribute.Name;
            knob.direction = attribute.Direction;
            knob.styleID = attribute.StyleID;
            knob.maxConnectionCount = attribute.MaxConnectionCount;
            knob.body = this;
            return knob;
        }
    }
}
