/*
 * Writes each given file into a new folder under the system temp path and points Resources at that
 * folder. Dispose restores the earlier root and deletes the folder with everything in it.
 */
using System;
using System.IO;
using UnityEngine;

namespace Game.Tests.Unity
{
    /// <summary>Points Resources at a temporary folder holding the given files until disposed.</summary>
    internal sealed class TempResources : IDisposable
    {
        /// <summary>
        /// Captured when the object is constructed, before the constructor swaps the root.
        /// </summary>
        private readonly string _previous = Resources.RootPath;
        /// <summary>
        /// A new GUID in N format gives each instance its own folder name.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "res-" + Guid.NewGuid().ToString("N"));

        public TempResources(params (string Path, string Text)[] files)
        {
            foreach (var file in files)
            {
                var full = Path.Combine(_root, file.Path);
                // Nested paths such as Prefabs/Coin.json need their subfolder created before the
                // file is written.
                Directory.CreateDirectory(Path.GetDirectoryName(full));
                File.WriteAllText(full, file.Text);
            }
            // The root is switched only after all files have been written.
            Resources.RootPath = _root;
        }

        public void Dispose()
        {
            Resources.RootPath = _previous;
            Directory.Delete(_root, true);
        }
    }
}
