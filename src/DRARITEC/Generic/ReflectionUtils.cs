/*
 * Moves values between an object's members and a dictionary keyed by member name:
 * InitObjectFromDictionary converts each matching string to the member's type and assigns it,
 * while DumpObjectToDictionary stores each member's ToString result. Both use the same member
 * names and skip the same members, and properties are used only when both readable and writable.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace DRARITEC.Generic
{
	/// <summary>
	/// Utils to work with reflection.
	/// </summary>
	public class ReflectionUtils
	{
		/// <summary>
		/// Init object fields and properties from dictionary and public reflection flags.
		/// </summary>
		public static void InitObjectFromDictionary(object obj, Dictionary<string, string> dict)
		{
			InitObjectFromDictionary(obj.GetType(), obj, dict, BindingFlags.Instance | BindingFlags.Public);
		}

		/// <summary>
		/// Init object fields and properties from dictionary and custom reflection flags.
		/// </summary>
		public static void InitObjectFromDictionary(Type type, object obj, Dictionary<string, string> dict, BindingFlags bindingAttr)
		{
			foreach (var field in type.GetFields(bindingAttr))
			{
				// Constants cannot be assigned, and NonSerialized fields are left as they are.
				if (field.IsNotSerialized || field.IsLiteral)
					continue;
				
				string value;
				if (dict.TryGetValue(field.Name, out value))
				{
					// A nullable member with a value is read as its underlying type.
					var fieldType = value != null ? Nullable.GetUnderlyingType(field.FieldType) ?? field.FieldType : field.FieldType;
					if (fieldType.IsEnum)
					{
						// Enum.Parse needs a boxed instance of the target enum to read its type
						// from, so a default value is created first; if parsing fails, that zero
						// value is what gets assigned.
						object enumObject = CreateTypeInstance(fieldType);
						TryParseEnum(ref enumObject, value, true);
						field.SetValue(obj, enumObject);
					}
					else
					{
						// When the value is null, a nullable member gets null (CreateTypeInstance
						// returns null and TryConvertType leaves it), a string member gets "", and
						// a failed conversion leaves the type's default, such as 0.
						object fieldValue = CreateTypeInstance(fieldType);
						TryConvertType(value, ref fieldValue);
						field.SetValue(obj, fieldValue);
					}
				}
			}

			foreach (var prop in type.GetProperties(bindingAttr))
			{
				if (prop.CanWrite == false || prop.CanRead == false)
					continue;

				string value;
				if (dict.TryGetValue(prop.Name, out value))
				{
					var propType = value != null ? Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType : prop.PropertyType;
					if (propType.IsEnum)
					{
						var enumObject = CreateTypeInstance(propType);
						TryParseEnum(ref enumObject, value, true);
						prop.SetValue(obj, enumObject, null);
					}
					else
					{
						var propValue = CreateTypeInstance(propType);
						TryConvertType(value, ref propValue);
						prop.SetValue(obj, propValue, null);
					}
				}
			}
		}

		/// <summary>
		/// Fill dictionary with object fields and properties by public reflection flags.
		/// </summary>
		public static void DumpObjectToDictionary(object obj, ref Dictionary<string, string> dict)
		{
			DumpObjectToDictionary(obj.GetType(), obj, ref dict, BindingFlags.Instance | BindingFlags.Public);
		}

		/// <summary>
		/// Fill dictionary with object fields and properties by custom reflection flags.
		/// </summary>
		public static void DumpObjectToDictionary(Type type, object obj, ref Dictionary<string, string> dict, BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Public)
		{
			foreach (var field in type.GetFields(bindingAttr))
			{
				if (field.IsNotSerialized || field.IsLiteral)
					continue;

				var value = field.GetValue(obj);
				// Null values are stored as null rather than as text.
				dict[field.Name] = value != null ? value.ToString() : null;
			}
	       
			foreach (var prop in type.GetProperties(bindingAttr))
			{
				if (!prop.CanRead || !prop.CanWrite)
					continue;

				var value = prop.GetValue(obj, null);
				dict[prop.Name] = value != null ? value.ToString() : null;
			}
		}

		public static bool TryParseEnum(ref object variable, string value, bool ignoreCase = false)
		{
			try
			{
				// variable must already hold a non-null value of the enum type; on failure it
				// keeps that value and false is returned.
				variable = Enum.Parse(variable.GetType(), value, ignoreCase);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static bool TryConvertType(object from, ref object to)
		{
			try
			{ 
				// A null source leaves the target unchanged and still counts as success.
				if (from != null)
					to = Convert.ChangeType(from, to.GetType());
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static object CreateTypeInstance(Type type)
		{
			// string has no parameterless constructor, so it is given an empty string instead.
			if (type == typeof(string))
				return "";
			return Activator.CreateInstance(type);
		}
	}
}
