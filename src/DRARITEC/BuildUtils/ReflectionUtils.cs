/*
 * Copies string values from a dictionary into fields and properties by member name, and dumps
 * members back as strings. Each member found in the dictionary gets a default instance of its
 * type. That default is then replaced by an enum parse or by Convert.ChangeType of the string.
 * Literal fields, NonSerialized fields and properties lacking a getter or setter are skipped both
 * ways.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace DRARITEC.BuildUtils
{
	public class ReflectionUtils
	{
		public static void InitObjectFromDictionary(object obj, Dictionary<string, string> dict)
		{
			InitObjectFromDictionary(obj.GetType(), obj, dict, BindingFlags.Instance | BindingFlags.Public);
		}

		public static void InitObjectFromDictionary(Type type, object obj, Dictionary<string, string> dict,
		                                            BindingFlags bindingAttr)
		{
			foreach (var fi in type.GetFields(bindingAttr))
			{
				if (fi.IsNotSerialized || fi.IsLiteral)
					continue;
				string value;
				if (!dict.TryGetValue(fi.Name, out value))
					continue;
				// A nullable member with a value is read as its underlying type.
				var fiType = value != null ? Nullable.GetUnderlyingType(fi.FieldType) ?? fi.FieldType : fi.FieldType;
				if (fiType.IsEnum)
				{
					object objValue = CreateTypeInstance(fiType);
					// The parse ignores case. An unknown name leaves the enum's zero value in
					// place.
					TryParseEnum(ref objValue, value, true);
					fi.SetValue(obj, objValue);
					continue;
				}
				else
				{
					// A failed conversion still writes the fresh default, so "abc" for an int
					// field sets it to 0. Members absent from the dictionary are left untouched.
					object objValue = CreateTypeInstance(fiType);
					TryConvertType(value, ref objValue);
					fi.SetValue(obj, objValue);
				}
			}
			foreach (PropertyInfo pi in type.GetProperties(bindingAttr))
			{
				if(!pi.CanWrite || !pi.CanRead)
					continue;
				string value;
				if (!dict.TryGetValue(pi.Name, out value))
					continue;
				var pInfoType = value != null ? Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType : pi.PropertyType;
				if (pInfoType.IsEnum)
				{
					object objValue = CreateTypeInstance(pInfoType);
					TryParseEnum(ref objValue, value, true);
					pi.SetValue(obj, objValue, null);
					continue;
				}
				else
				{
					object objValue = CreateTypeInstance(pInfoType);
					TryConvertType(value, ref objValue);
					pi.SetValue(obj, objValue, null);
				}
			}
		}

		public static void DumpObjectToDictionary(object obj, ref Dictionary<string, string> dict)
		{
			DumpObjectToDictionary(obj.GetType(), obj, ref dict);
		}

		public static void DumpObjectToDictionary(Type type, object obj, ref Dictionary<string, string> dict,
				BindingFlags bindingAttr = BindingFlags.Instance|BindingFlags.Public)
		{
			foreach (var fi in type.GetFields(bindingAttr))
			{
				if (fi.IsNotSerialized || fi.IsLiteral)
					continue;
				var objValue = fi.GetValue(obj);
				// A null member is stored as null, and loading turns that back into a fresh
				// default instance.
				dict[fi.Name] = objValue != null ? objValue.ToString() : null;
			}
			foreach (PropertyInfo pi in type.GetProperties(bindingAttr))
			{
				if (!pi.CanRead || !pi.CanWrite)
					continue;
				var objValue = pi.GetValue(obj, null);
				dict[pi.Name] = objValue != null ? objValue.ToString() : null;
			}
		}

		public static bool TryParseEnum(ref object variable, string value, bool ignoreCase = false)
		{
			try
			{
				// The runtime type of variable chooses the enum, so variable must already hold a
				// value of the target enum.
				variable = Enum.Parse(variable.GetType() , value, ignoreCase);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static bool TryConvertType(Object from, ref object to)
		{
			try
			{
				if(from != null)
				to = Convert.ChangeType(from, to.GetType());
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static Object CreateTypeInstance(Type type)
		{
			// String has no parameterless constructor, so a string member starts as an empty
			// string.
			if(type == typeof(string))
				return "";
			return Activator.CreateInstance(type);
		}
	}
}
