using System;

namespace NodeEditorFramework {
    /// <summary>
    /// How many connections are supported.
    /// </summary>
    public enum ConnectionCount { Single = 0, Multi = 1, Max = 2 }

    /// <summary>
    /// Shape of your connections.
    /// </summary>
    public enum ConnectionShape { Line = 0, Bezier = 1 }

    /// <summary>
    /// Direction of a connection.
    /// </summary>
    public enum Direction { None, In, Out }
}
