// The start: plays the engine's part. It runs the engine stand-in's frames and prints the log.
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Debug.Log("Engine stand-in: running an empty scene");
            EngineDriver.Run(30);
            Debug.Log("Ran " + Time.frameCount + " frames, game time " + Time.time.ToString("F2") + " s");
        }
    }
}
