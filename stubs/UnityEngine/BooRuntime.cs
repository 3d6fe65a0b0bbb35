// Stand-in for the Boo runtime library (Boo.Lang.Runtime.RuntimeServices): late-bound calls, properties, conversions and operators.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		const BindingFlags Declared = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;

		// Calls the method of that name (public or not, base classes searched) whose parameters fit the arguments;
		// a Type as target calls a static method of that type.
		public static object Invoke(object target, string name, object[] args)
		{
			var methods = new List<MethodInfo>();
			foreach (MemberInfo m in Members(target, name))
				if (m is MethodInfo mi && (mi.IsStatic || !(target is Type))) methods.Add(mi);
			object result;
			if (TryCall(methods, target is Type ? null : target, args, out result)) return result;
			throw new MissingMethodException((target as Type ?? target.GetType()).FullName, name);
		}

		public static object SetProperty(object target, string name, object value)
		{
			MemberInfo m = Member(target, name);
			object obj = target is Type ? null : target;
			if (m is FieldInfo f) f.SetValue(obj, Coerce(value, f.FieldType));
			else ((PropertyInfo)m).SetValue(obj, Coerce(value, ((PropertyInfo)m).PropertyType));
			return value;
		}

		// The getter behind UnityScript's late-bound member access (UnityRuntimeServices.GetProperty).
		internal static object GetProperty(object target, string name)
		{
			MemberInfo m = Member(target, name);
			object obj = target is Type ? null : target;
			return m is FieldInfo f ? f.GetValue(obj) : ((PropertyInfo)m).GetValue(obj);
		}

		public static object Coerce(object value, Type toType)
		{
			object result;
			if (TryCoerce(value, toType, out result)) return result;
			throw new InvalidCastException("Cannot convert " + value.GetType() + " to " + toType + ".");
		}

		// Boo's ==: numbers compare by value whatever their types, otherwise Equals (so a destroyed engine object equals null).
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null) return rhs == null || rhs.Equals(null);
			if (rhs == null) return lhs.Equals(null);
			if (IsNumber(lhs.GetType()) && IsNumber(rhs.GetType())) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		// op_Addition, op_Subtraction, op_Multiply, op_Division, op_Modulus on numbers (promoted to the wider type),
		// op_Addition on strings, else the operator method that either operand's type defines.
		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			if ((lhs is string || rhs is string) && operatorName == "op_Addition") return string.Concat(lhs, rhs);
			if (lhs != null && rhs != null && IsNumber(lhs.GetType()) && IsNumber(rhs.GetType()))
			{
				var code = (TypeCode)Math.Max((int)TypeCode.Int32, Math.Max((int)Type.GetTypeCode(lhs.GetType()), (int)Type.GetTypeCode(rhs.GetType())));
				double r = Arithmetic(operatorName, Convert.ToDouble(lhs), Convert.ToDouble(rhs));
				return Convert.ChangeType(code >= TypeCode.Single ? r : Math.Truncate(r), code);
			}
			foreach (object operand in new[] { lhs, rhs })
			{
				if (operand == null) continue;
				var methods = new List<MethodInfo>();
				foreach (MethodInfo m in operand.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static))
					if (m.Name == operatorName) methods.Add(m);
				object result;
				if (TryCall(methods, null, new[] { lhs, rhs }, out result)) return result;
			}
			throw new InvalidOperationException(operatorName + " is not defined for " + lhs + " and " + rhs + ".");
		}

		// Any boxed number or enum.
		public static int UnboxInt32(object value) { return Convert.ToInt32(value); }
		public static float UnboxSingle(object value) { return Convert.ToSingle(value); }

		static double Arithmetic(string op, double x, double y)
		{
			switch (op)
			{
				case "op_Addition": return x + y;
				case "op_Subtraction": return x - y;
				case "op_Multiply": return x * y;
				case "op_Division": return x / y;
				case "op_Modulus": return x % y;
			}
			throw new InvalidOperationException(op + " is not defined for numbers.");
		}


		// Numeric primitives (TypeCode SByte .. Decimal); enums excluded.
		static bool IsNumber(Type t)
		{
			TypeCode c = Type.GetTypeCode(t);
			return !t.IsEnum && c >= TypeCode.SByte && c <= TypeCode.Decimal;
		}

		static IEnumerable<MemberInfo> Members(object target, string name)
		{
			for (Type t = target as Type ?? target.GetType(); t != null; t = t.BaseType)
				foreach (MemberInfo m in t.GetMember(name, Declared)) yield return m;
		}

		static MemberInfo Member(object target, string name)
		{
			foreach (MemberInfo m in Members(target, name))
				if (m is FieldInfo || m is PropertyInfo p && p.GetIndexParameters().Length == 0) return m;
			throw new MissingMemberException((target as Type ?? target.GetType()).FullName, name);
		}

		// Calls the method whose parameter count fits best (missing trailing arguments taken from optional
		// parameters) and whose parameters every argument converts to.
		static bool TryCall(List<MethodInfo> methods, object obj, object[] args, out object result)
		{
			MethodInfo best = null;
			object[] bestArgs = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.ContainsGenericParameters || ps.Length < args.Length || bestArgs != null && ps.Length >= bestArgs.Length) continue;
				var converted = new object[ps.Length];
				bool fits = true;
				for (int i = 0; i < ps.Length && fits; i++)
				{
					if (i < args.Length) fits = TryCoerce(args[i], ps[i].ParameterType, out converted[i]);
					else if (ps[i].IsOptional) converted[i] = ps[i].DefaultValue;
					else fits = false;
				}
				if (fits) { best = m; bestArgs = converted; }
			}
			result = best == null ? null : best.Invoke(obj, BindingFlags.DoNotWrapExceptions, null, bestArgs, null);
			return best != null;
		}

		// Boo's implicit conversions: the value itself if it already fits, numbers and enums to one another,
		// then a user-defined op_Implicit of either type (so string[] becomes UnityScript's Array).
		static bool TryCoerce(object value, Type toType, out object result)
		{
			result = value;
			if (toType.IsByRef || toType.IsByRefLike || toType.IsPointer) return false;
			if (value == null) return !toType.IsValueType || Nullable.GetUnderlyingType(toType) != null;
			if (toType.IsInstanceOfType(value)) return true;
			Type from = value.GetType();
			if ((toType.IsEnum || IsNumber(toType)) && (from.IsEnum || IsNumber(from)))
			{
				result = toType.IsEnum ? Enum.ToObject(toType, Convert.ToInt64(value)) : Convert.ChangeType(value, toType);
				return true;
			}
			foreach (Type t in new[] { toType, from })
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
					if (m.Name == "op_Implicit" && toType.IsAssignableFrom(m.ReturnType) && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
					{
						result = m.Invoke(null, new[] { value });
						return true;
					}
			return false;
		}
	}
}
