// Stand-in for Boo.Lang.Runtime.RuntimeServices (Boo.Lang.dll): the runtime helpers Boo-compiled code calls
// (array index normalising, string slicing, membership, coercion, truth and equality of untyped values).
using System;
using System.Collections;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static int NormalizeArrayIndex(Array array, int index)
		{
			return index < 0 ? index + array.Length : index;
		}

		public static string op_Addition(string lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		// Boo's s[begin:end]: indexes below zero count from the end, and both ends are clamped to the string.
		public static string Mid(string s, int begin, int end)
		{
			int length = s.Length;
			if (begin < 0) begin = Math.Max(0, begin + length);
			if (end < 0) end = Math.Max(0, end + length);
			begin = Math.Min(begin, length);
			end = Math.Min(end, length);
			return end > begin ? s.Substring(begin, end - begin) : string.Empty;
		}

		public static int UnboxInt32(object value)
		{
			if (value is int i) return i;
			return Convert.ToInt32(value);
		}

		public static Array AddArrays(Type elementType, Array lhs, Array rhs)
		{
			Array result = Array.CreateInstance(elementType, lhs.Length + rhs.Length);
			Array.Copy(lhs, 0, result, 0, lhs.Length);
			Array.Copy(rhs, 0, result, lhs.Length, rhs.Length);
			return result;
		}

		public static bool op_Member(object value, IList list)
		{
			if (list == null) return false;
			foreach (object item in list)
				if (EqualityOperator(value, item)) return true;
			return false;
		}

		public static bool op_Member(object value, IEnumerable enumerable)
		{
			if (enumerable == null) return false;
			foreach (object item in enumerable)
				if (EqualityOperator(value, item)) return true;
			return false;
		}

		public static bool op_NotMember(object value, IList list)
		{
			return !op_Member(value, list);
		}

		public static bool op_NotMember(object value, IEnumerable enumerable)
		{
			return !op_Member(value, enumerable);
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs)) return true;
			if (lhs == null) return rhs.Equals(null);
			if (rhs == null) return lhs.Equals(null);
			if (IsNumber(lhs) && IsNumber(rhs))
				return Convert.ToDecimal(lhs) == Convert.ToDecimal(rhs);
			return lhs.Equals(rhs);
		}

		static bool IsNumber(object value)
		{
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
				case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal: case TypeCode.Char:
					return !(value is float f && (float.IsNaN(f) || float.IsInfinity(f)))
						&& !(value is double d && (double.IsNaN(d) || double.IsInfinity(d)));
				default:
					return false;
			}
		}

		// Boo's truth of an untyped value: null is false, a bool is itself, a number is true when not zero,
		// a type with an implicit bool conversion (such as the engine's objects) asks it, anything else is true.
		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool b) return b;
			if (IsNumber(value)) return Convert.ToDecimal(value) != 0;
			MethodInfo toBool = FindConversion(value.GetType(), value.GetType(), typeof(bool));
			if (toBool != null) return (bool)toBool.Invoke(null, new[] { value });
			return true;
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			Type fromType = value.GetType();
			MethodInfo conversion = FindConversion(fromType, fromType, toType) ?? FindConversion(toType, fromType, toType);
			if (conversion != null) return conversion.Invoke(null, new[] { value });
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType))
				return Convert.ChangeType(value, toType);
			throw new InvalidCastException("Cannot coerce " + fromType + " to " + toType + ".");
		}

		static MethodInfo FindConversion(Type holder, Type fromType, Type toType)
		{
			foreach (MethodInfo method in holder.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
			{
				if ((method.Name == "op_Implicit" || method.Name == "op_Explicit") && method.ReturnType == toType)
				{
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(fromType)) return method;
				}
			}
			return null;
		}
	}
}
