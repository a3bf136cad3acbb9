/*
 * Checks the generic data helpers: StringID registry behaviour, and ReflectionUtils filling
 * objects from string dictionaries and dumping them back. It also checks nullable members in both
 * ReflectionUtils implementations, and XmlUtils saving, loading and rejecting a document with a
 * DTD. Settings and Limits are the target shapes, mixing fields, properties, an enum, a
 * NonSerialized field and nullables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DRARITEC.Generic;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.Generic
{
    public class DataTests : EngineTest
    {
        public enum Level { Low, High }

        public class Settings
        {
            public string Name = "";
            public int Count;
            public Level Level;
            /// <summary>
            /// The fill skips this field, so it keeps 9 even when the dictionary has a value, and
            /// the dump leaves it out.
            /// </summary>
            [NonSerialized] public int Cache = 9;
            public float Scale { get; set; }
        }

        public class Limits
        {
            public int? Count;
            public Level? Level { get; set; }
            public float? Scale { get; set; }
        }

        [Fact]
        public void StringIdsAreTrimmedCaseInsensitiveAndShared()
        {
            var first = new StringID(" Quest_Alpha ");
            var size = StringID.RegistrySize();
            // Converting from a string yields the same registered id: the text is trimmed,
            // compared ignoring case, and adds no registry entry.
            StringID again = "quest_alpha";

            Assert.True(first == again);
            Assert.Equal(size, StringID.RegistrySize());
            // The kept text is the first spelling registered, spaces included, even for the id
            // made from "quest_alpha".
            Assert.Equal(" Quest_Alpha ", again.ToString());
            Assert.Equal("quest_alpha", first.ToLowcaseString());
            // A string of only spaces is empty once trimmed.
            Assert.True(new StringID("  ").IsEmpty());
            Assert.True(new StringID("b").CompareTo("A") > 0);
        }

        [Fact]
        public void ObjectFillsFromDictionaryAndDumpsBack()
        {
            var settings = new Settings();
            // "high" is lower case yet fills Level.High, and Scale, a property, is filled as well.
            ReflectionUtils.InitObjectFromDictionary(settings, new Dictionary<string, string>
            {
                { "Name", "hero" }, { "Count", "3" }, { "Level", "high" }, { "Cache", "1" }, { "Scale", "0.5" }
            });
            Assert.Equal(new object[] { "hero", 3, Level.High, 9, 0.5f },
                new object[] { settings.Name, settings.Count, settings.Level, settings.Cache, settings.Scale });

            var dump = new Dictionary<string, string>();
            ReflectionUtils.DumpObjectToDictionary(settings, ref dump);
            // The dump writes enum values by their declared name.
            Assert.Equal("High", dump["Level"]);
            Assert.False(dump.ContainsKey("Cache"));
        }

        [Fact]
        public void NullableMembersFillFromDictionaryInBothReflectionUtils()
        {
            // Both ReflectionUtils implementations must fill nullable int, enum and float members.
            foreach (var init in new Action<object, Dictionary<string, string>>[] { ReflectionUtils.InitObjectFromDictionary, DRARITEC.BuildUtils.ReflectionUtils.InitObjectFromDictionary })
            {
                var limits = new Limits();
                init(limits, new Dictionary<string, string> { { "Count", "3" }, { "Level", "High" }, { "Scale", "0.5" } });
                Assert.Equal(new object[] { 3, Level.High, 0.5f }, new object[] { limits.Count, limits.Level, limits.Scale });
            }
        }

        [Fact]
        public void XmlFilesSaveAndLoad()
        {
            var dir = Path.Combine(Path.GetTempPath(), "xmlutils-" + Guid.NewGuid().ToString("N"));
            try
            {
                // The directory does not exist yet, so SaveFile has to create it. The saved file
                // carries no xmlns declarations.
                XmlUtils.SaveFile(dir, "slot1", new Settings { Name = "hero", Count = 2 });
                Assert.DoesNotContain("xmlns", File.ReadAllText(Path.Combine(dir, "slot1.xml")));
                Assert.Equal(2, XmlUtils.LoadFile<Settings>(dir, "slot1").Count);

                // A missing file gives null and logs an error naming it, rather than throwing.
                Assert.Null(XmlUtils.LoadFile<Settings>(dir, "slot2"));
                Assert.Contains(EngineDriver.Log, e => e.Key == LogType.Error && e.Value.Contains("slot2.xml"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }

            var dtd = "<!DOCTYPE Settings [<!ENTITY e \"x\">]><Settings><Name>&e;</Name></Settings>";
            // A document whose DOCTYPE declares an entity must not load, and the failure arrives
            // as an InvalidOperationException wrapping an XmlException.
            var error = Assert.Throws<InvalidOperationException>(() => XmlUtils.ReadFromStream<Settings>(new MemoryStream(Encoding.UTF8.GetBytes(dtd))));
            Assert.IsType<System.Xml.XmlException>(error.InnerException);
        }
    }
}
