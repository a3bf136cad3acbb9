/*
 * Pairs a display string with a canvas Type.
 */
using System;

namespace NodeEditorFramework
{
    public struct NodeCanvasTypeData
    {
        public string DisplayString;
        public Type CanvasType;
    }
}
