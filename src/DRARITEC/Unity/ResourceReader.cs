/*
 * Reads text files from Unity Resources by loading a TextAsset and exposing its text through a
 * StringReader. TryOpenFile returns null when nothing loads, while OpenFile throws.
 */
using System;
using System.IO;
using DRARITEC.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DRARITEC.Unity
{
    public class ResourceReader : IFileReader
    {
        public TextReader OpenFile(string filename)
        {
            var textReader = TryOpenFile(filename);            

            if (textReader == null)
                throw new Exception("Text Asset didn't load properly! " + filename);

            return textReader;
        }

        public TextReader TryOpenFile(string filename)
        {
            // The filename is a path under a Resources folder, given without extension.
            var textAsset = Resources.Load(filename, typeof(TextAsset)) as TextAsset;            

            if (textAsset == null)
                return null;

            return new StringReader(textAsset.text);
        }
    }
}
