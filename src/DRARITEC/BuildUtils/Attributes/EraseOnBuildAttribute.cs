/*
 * Field-only attribute that carries one arbitrary object value, stored in Variable.
 */
using System;

namespace DRARITEC.BuildUtils.Attributes
{
	
	[AttributeUsageAttribute(AttributeTargets.Field)]
	public class EraseOnBuildAttribute : Attribute
	{
		public object Variable;

		public EraseOnBuildAttribute(object variable)
		{
			Variable = variable;
		}
	}
}
