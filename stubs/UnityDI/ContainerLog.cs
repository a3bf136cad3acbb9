// Stand-in for the UnityDI log: writes the container's messages to the engine log.
using UnityEngine;

namespace UnityDI.Log
{
    public static class ContainerLog
    {
        public static void Write(string message)
        {
            Debug.Log("[UnityDI] " + message);
        }
    }
}
