// Stand-in for the Node Editor Framework's ConnectionPort: a port of a node (body) and the ports it is
// connected to. Its serialized fields describe it in a canvas file; an entry of a node's saved
// dynamicConnectionPorts reads as a ValueConnectionKnob, the kind the quest nodes create.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NodeEditorFramework
{
    [JsonConverter(typeof(PortReader))]
    public class ConnectionPort
    {
        public string name = string.Empty;
        public Direction direction;
        public string styleID;
        public ConnectionCount maxConnectionCount = ConnectionCount.Multi;

        [NonSerialized] public Node body;
        [NonSerialized] public List<ConnectionPort> connections = new List<ConnectionPort>();

        public bool connected()
        {
            return connections.Count > 0;
        }

        public ConnectionPort connection(int index)
        {
            return connections[index];
        }

        /// <summary>Connects both ways; a port that takes a single connection drops the one it had.</summary>
        public void ApplyConnection(ConnectionPort port)
        {
            if (connections.Contains(port))
                return;
            if (maxConnectionCount == ConnectionCount.Single)
                ClearConnections();
            if (port.maxConnectionCount == ConnectionCount.Single)
                port.ClearConnections();
            connections.Add(port);
            port.connections.Add(this);
        }

        public void ClearConnections()
        {
            foreach (var port in connections)
                port.connections.Remove(this);
            connections.Clear();
        }

        private sealed class PortReader : JsonConverter
        {
            public override bool CanWrite => false;

            public override bool CanConvert(Type objectType)
            {
                return typeof(ConnectionPort).IsAssignableFrom(objectType);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                var port = objectType == typeof(ConnectionPort) ? new ValueConnectionKnob() : (ConnectionPort)Activator.CreateInstance(objectType);
                serializer.Populate(reader, port);
                return port;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
