/*
 * Reads and writes objects as XML with XmlSerializer, either as UTF-8 files on disk (SaveFile,
 * LoadFile) or as TextAssets loaded through Unity's Resources (LoadFromResources), and converts
 * between normalized animation time and frame numbers. Both file methods build the same path,
 * folder + "/" + name + ".xml", so a file written by SaveFile is found by LoadFile with the same
 * arguments. RestoreSettings ties the pieces together for animation controllers: it derives a
 * name, loads a proxy from the controller backup folder under Resources and lets the proxy apply
 * its settings to the controller.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using UnityEngine;

using DRARITEC.Unity.Extensions;

using Object = UnityEngine.Object;

namespace DRARITEC.Animation
{
    public class AnimationStateInfo
    {
        public string Name { get; set; }
        public int FrameCount { get; set; }

        /// <summary>
        /// Scales normalized time by the frame count and rounds up, so any fraction of a frame
        /// counts as the next one: with FrameCount 30, time 0.5 gives frame 15, and time 0.51 gives
        /// 15.3, which becomes 16.
        /// </summary>
        public int NTimeToFrame(float time)
        {
            return Mathf.CeilToInt(FrameCount * time);
        }

        /// <summary>
        /// Inverse of NTimeToFrame without rounding: frame 15 of 30 gives 0.5. The cast makes this
        /// float division, so a FrameCount of zero yields infinity or NaN rather than an exception.
        /// </summary>
        public float FrameToNTime(int frame)
        {
            return (float)frame / FrameCount;
        }
    }

    public class AnimationXMLSerializer
    {
        private const string PathToControllerBackups = "/Resources/SavedSettings/CharControllers";

        private const string XmlPostfix = ".xml";

        public static void SaveFile<T>(string path, string filename, T obj) where T : class
        {
            string fullpath = path + "/" + filename + XmlPostfix;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // FileMode.Create truncates an existing file, so a save fully replaces earlier
            // contents.
            using (FileStream fs = new FileStream(fullpath, FileMode.Create))
            {
                // CloseOutput is false, so disposing the writer leaves the stream open and the
                // outer using closes it.
                XmlWriterSettings ws = new XmlWriterSettings()
                {
                    CloseOutput = false,
                    Encoding = Encoding.UTF8,
                    OmitXmlDeclaration = false,
                    Indent = true,
                };

                using (XmlWriter writer = XmlWriter.Create(fs, ws))
                {
                    XmlSerializer xsz = new XmlSerializer(typeof(T));
                    // Registering only the empty prefix stops the serializer from adding the
                    // default xsi and xsd namespace declarations to the root element.
                    XmlSerializerNamespaces emptyNamespaces = new XmlSerializerNamespaces();
                    emptyNamespaces.Add("", "");
                    xsz.Serialize(writer, obj, emptyNamespaces);
                }
            }
        }

        public static T LoadFile<T>(string path, string filename) where T : class, new()
        {
            string fullpath = path + "/" + filename + XmlPostfix;

            // A missing folder or file is logged and reported as null instead of throwing, so
            // callers must check the result for null.
            if (!Directory.Exists(path) || !File.Exists(fullpath))
            {
                Debug.LogWarning(String.Format("Couldn't find file \"{0}\" at \"{1}\"!", (filename + XmlPostfix), path));
                return null;
            }

            T toret = null;

            using (FileStream fs = new FileStream(fullpath, FileMode.Open))
            {
                XmlSerializer xsz = new XmlSerializer(typeof(T));
                XmlSerializerNamespaces emptyNamespaces = new XmlSerializerNamespaces();
                emptyNamespaces.Add("", "");
                // DTDs are refused and no external resources are resolved, so a document
                // containing a DTD makes deserialization fail with an exception instead of
                // loading.
                using (XmlReader reader = XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    toret = (T)xsz.Deserialize(reader);
                }

                fs.Flush();
                fs.Close();
            }

            return toret as T;
        }

        public static T LoadFromResources<T>(string path, string filename) where T : class
        {
            // Resources.Load wants a path relative to a Resources folder and without extension, so
            // the leading "/Resources/" (11 characters) is cut off:
            // "/Resources/SavedSettings/CharControllers" with name "Hero" becomes
            // "SavedSettings/CharControllers/Hero". A path shorter than 11 characters makes
            // Substring throw.
            string fullpath = path.Substring("/Resources/".Length) + "/" + filename;

            T toret;
            var xmlResource = Resources.Load(fullpath, typeof(TextAsset)) as TextAsset;
            if (xmlResource == null)
            {
                Debug.LogWarning(String.Format("Couldn't find file \"{0}\" at \"{1}\"!", filename, (fullpath + XmlPostfix)));
                return null;
            }

            using (TextReader rd = new StringReader(xmlResource.text))
            {
                XmlSerializer xsz = new XmlSerializer(typeof(T));
                XmlSerializerNamespaces emptyNamespaces = new XmlSerializerNamespaces();
                emptyNamespaces.Add("", "");
                using (XmlReader reader = XmlReader.Create(rd, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    toret = (T)xsz.Deserialize(reader);
                }
            }

            return toret as T;
        }

        public static void BackupSettings<T>(T obj, string name = null) where T : class, new()
        {
        }

        public static void RestoreSettings<T>(T obj, string name = null) where T : class, new()
        {
            // Only an exact BaseAnimationController type argument does anything; for any other T,
            // subclasses included, the call returns without effect. The cast goes through object
            // because a generic T can't be cast to a class type directly.
            if (typeof(T) == typeof(BaseAnimationController))
            {
                var animControllerObj = (BaseAnimationController)(object)obj;
                // Without an explicit name, the backup is looked up under the GameObject's prefab
                // name.
                var nameToUse = name ?? animControllerObj.gameObject.GetPrefabName();
                var restored = LoadFromResources<CharacterAnimationControllerXmlProxy>(PathToControllerBackups, nameToUse);
                if (restored != null)
                {
                    restored.LoadSettings(ref animControllerObj);
                }
                else
                {
                    Debug.LogWarning(string.Format("Couldn't restore settings for \"{0}\" of type \"{1}\"", nameToUse, typeof(T)));
                }
            }
        }
    }

}
