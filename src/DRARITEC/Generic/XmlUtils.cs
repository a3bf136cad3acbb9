/*
 * Saves and loads objects as XML files named filename plus ".xml" under a folder, using
 * XmlSerializer for type T.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace DRARITEC.Generic
{
	public class XmlUtils
	{
		private const string XmlPostfix = ".xml";
		
		public static void SaveFile<T>(string path, string filename, T obj) where T : class
		{
			var fullPath = path + "/" + filename + XmlPostfix;
			
			if (Directory.Exists(path) == false)
				Directory.CreateDirectory(path);

			// FileMode.Create overwrites any existing file of that name.
			using (var file = new FileStream(fullPath, FileMode.Create))
			{
				var serializer = new XmlSerializer(typeof(T));
				var xmlns = new XmlSerializerNamespaces();

				// Mapping the empty prefix to the empty namespace keeps XmlSerializer from writing
				// the xsi and xsd namespace declarations on the root element.
				xmlns.Add("", "");
				serializer.Serialize(file, obj, xmlns);

				file.Flush();
				file.Close();
			}
		}
		
		public static T LoadFile<T>(string path, string filename) where T : class, new()
		{
			var xmlPath = path + "/" + filename + XmlPostfix;
			if (Directory.Exists(path) == false || File.Exists(xmlPath) == false)
			{
				Debug.LogError(string.Format("Couldn't find file \"{0}\" at \"{1}\"!", filename + XmlPostfix, path));
				// T is a class, so a missing folder or file returns null after logging.
				return default(T);
			}

			return ReadFromStream<T>(new FileStream(xmlPath, FileMode.Open));
		}

		public static T ReadFromStream<T>(Stream stream) where T : class, new()
		{
			T exp;
			// The stream passed in is disposed here, so callers must not reuse it.
			using (stream)
			{
				var serializer = new XmlSerializer(typeof(T));
				var xmlns = new XmlSerializerNamespaces();
				xmlns.Add("", "");

				// With DTD processing prohibited, a document containing a DTD makes the reader
				// throw.
				var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
				using (var reader = XmlReader.Create(stream, settings))
					exp = (T)serializer.Deserialize(reader);

				stream.Flush();
				stream.Dispose();
			}
			return exp;
		}
	}
}
