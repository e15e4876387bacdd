// Stand-in for the Boo runtime (Boo.Lang.dll) that decompiled UnityScript calls:
// Hash, DuckTypedAttribute and the RuntimeServices members the game uses, with Boo's semantics.
using System;
using System.Collections;
using System.Reflection;

namespace Boo.Lang
{
    [Serializable]
    public class Hash : Hashtable
    {
        public Hash() { }
        public Hash(IDictionary other) : base(other) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class DuckTypedAttribute : Attribute { }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        // Converts through the value's or the target's implicit operator, or IConvertible, as Boo does.
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            foreach (var t in new[] { value.GetType(), toType })
                foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == toType
                        && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                        return m.Invoke(null, new[] { value });
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType))
                return Convert.ChangeType(value, toType, System.Globalization.CultureInfo.InvariantCulture);
            return value;
        }

        static bool IsNumber(object o) => o is int || o is float || o is double || o is long || o is short || o is byte || o is decimal || o is uint || o is ulong;

        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs == rhs) return true;
            if (lhs == null) return rhs.Equals(null);
            if (rhs == null) return lhs.Equals(null);
            if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
            return lhs.Equals(rhs);
        }

        public static bool ToBool(object value)
        {
            if (value == null) return false;
            if (value is bool b) return b;
            if (IsNumber(value)) return Convert.ToDouble(value) != 0;
            if (value is string s) return s.Length > 0;
            if (value is UnityEngine.Object o) return o != null;
            return true;
        }

        public static string op_Addition(string lhs, string rhs) => string.Concat(lhs, rhs);
        public static string op_Addition(string lhs, object rhs) => string.Concat(lhs, rhs);
        public static string op_Addition(object lhs, string rhs) => string.Concat(lhs, rhs);

        public static int UnboxInt32(object value) => Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
        public static float UnboxSingle(object value) => Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
        public static bool UnboxBoolean(object value) => Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture);
    }
}
