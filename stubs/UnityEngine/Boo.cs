// Stand-in for Boo.Lang (not served): the one runtime helper a decompiled script calls. Coerce
// converts a value to a type as Boo's runtime does: as it is when it already fits, through
// IConvertible for plain values, else through the type's implicit or explicit conversion.
using System;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType);
			foreach (Type t in new[] { toType, value.GetType() })
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
					if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == toType && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
						return m.Invoke(null, new[] { value });
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}
	}
}
