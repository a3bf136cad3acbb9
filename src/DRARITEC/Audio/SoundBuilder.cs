/*
 * Regenerates the Sound enum source file from the MasterAudio group names on the same object.
 * BuildSoundsEnum either creates the file or reads it back through ParseContent into _baseSound.
 * AddMasterAudio then merges those entries with the current group list, and EnumBaseSound renders
 * the result into _baseContent before the file is overwritten. The fields hold shared state across
 * these calls, so they must run in that order.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;

namespace DRARITEC.Audio
{
    /// <summary>
    /// Must sit on the object that carries the MasterAudio component, because BuildSoundsEnum reads
    /// its group names through GetComponent.
    /// </summary>
    public class SoundBuilder : MonoBehaviour
    {
        #region private fields

        //Pattern for regex to find enum.
        private string _patern = @"None\s*=\s*-1";

        //Default content for file.
        private readonly string _baseContent = "namespace DRARITEC.Audio\n{\n    public enum Sound\n    {\n        {0}\n    };\n}";

        //Existing content in the file.
        private string _content = "";

        //File path.
        private readonly string _fullPathName = Environment.CurrentDirectory + "/Assets/Scripts/Audio/Sound.cs";

        //Enum values from the file.
        private List<EnumSound> _baseSound = new List<EnumSound>();

        //Enum values from the game.
        private List<EnumSound> _enumSound = new List<EnumSound>();

        #endregion

        #region public methods

        public void BuildSoundsEnum()
        {
            // When no enum file exists, a new one is started holding only None = -1, and
            // _baseSound is seeded with that entry so new sounds are numbered from 0.
            if (!File.Exists(_fullPathName))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_fullPathName));
                using (var stream = File.Create(_fullPathName))
                {
                    stream.Close();
                }

                File.WriteAllText(_fullPathName, _baseContent);
                _content = _baseContent;
                _baseSound.Add(new EnumSound() {Key = "None", Value = -1});
            }
            else
            {
                // An existing file is read back so that names already in the enum keep their
                // numbers.
                _content = File.ReadAllText(_fullPathName);
                ParseContent();
            }

            var sounds = new List<string>(GetComponent<MasterAudio>().GroupNames);
            // The first two group names are not turned into enum members.
            sounds.RemoveRange(0, 2);
            AddMasterAudio(sounds);

            // The {0} placeholder is swapped with Replace rather than string.Format, because the
            // template's other braces are literal code braces.
            _content = _baseContent.Replace("{0}", EnumBaseSound());
            File.WriteAllText(_fullPathName, _content);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Cuts the text from the None entry up to the last "};", removes CR-LF pairs and spaces,
        /// and splits on commas into Key=Value pieces. A piece without '=' is logged and skipped,
        /// and a value that is not an integer makes int.Parse throw.
        /// </summary>
        private void ParseContent()
        {
            var value = Regex.Match(_content, _patern).Value;
            var enumIndexOfValue = _content.IndexOf(value, StringComparison.Ordinal);
            var indexOfEndOfEnum = _content.LastIndexOf("};", StringComparison.Ordinal);
            // Removing "\r\n" undoes the ",\r\n" separator that EnumBaseSound writes.
            var res = _content.Substring(enumIndexOfValue, indexOfEndOfEnum - enumIndexOfValue)
                              .Replace("\r\n", "")
                              .Replace(" ", "")
                              .Split(',');
            _baseSound.Clear();
            foreach (var val in res)
            {
                var splited = val.Split('=');
                if (splited.Length > 1)
                {
                    _baseSound.Add(new EnumSound() {Key = splited[0], Value = int.Parse(splited[1])});
                }
                else
                {
                    Debug.LogWarningFormat(@"String '{0}' can't be parsed. Check your Sound enum's integrity.", val);
                }
            }
        }

        /// <summary>
        /// Rebuilds _baseSound as None = -1, then each old key that is still a group with its old
        /// number, then each new group numbered upward from one past the old maximum. Example: a
        /// file with None=-1, Jump=0, Hit=3 and groups [Hit, Swipe] gives None=-1, Hit=3, Swipe=4,
        /// and Jump is dropped.
        /// </summary>
        private void AddMasterAudio(List<string> sounds)
        {
            // Computed before _baseSound is cleared, so every new number is above every number
            // kept from the file.
            var index = FindMaxValue() + 1;
            var baseSoundCopy = new List<EnumSound>(_baseSound);
            _baseSound.Clear();
            // None is always put first with -1, whether or not a group has that name.
            _baseSound.Add(new EnumSound() {Key = "None", Value = -1});
            foreach (var sound in baseSoundCopy)
            {
                if (sounds.Find(s => s == sound.Key) != null)
                {
                    _baseSound.Add(new EnumSound() {Key = sound.Key, Value = sound.Value});
                }
            }

            foreach (var sound in sounds)
            {
                if (baseSoundCopy.Find(t => t.Key == sound) == null)
                {
                    _baseSound.Add(new EnumSound() {Key = sound, Value = index});
                    index++;
                }
            }
        }

        /// <summary>
        /// Renders each entry as Key=Value joined by ",\r\n", the form ParseContent reads back.
        /// </summary>
        private string EnumBaseSound()
        {
            var array = new string[_baseSound.Count];
            for (var i = 0; i < _baseSound.Count; i++)
            {
                array[i] = _baseSound[i].Key + "=" + _baseSound[i].Value;
            }

            return string.Join(",\r\n", array);
        }

        /// <summary>
        /// Returns the highest value in _baseSound, or -1 when the list is empty or holds only
        /// None.
        /// </summary>
        private int FindMaxValue()
        {
            var index = -1;
            foreach (var enumSound in _baseSound)
            {
                if (enumSound.Value > index)
                {
                    index = enumSound.Value;
                }
            }

            return index;
        }

        #endregion
    }
}
