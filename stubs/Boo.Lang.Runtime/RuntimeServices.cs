// Stand-in for the Boo runtime's RuntimeServices, which the compiled scripts call for string
// concatenation, late-bound equality and unboxing; written from their callers in src/.
using System;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, object rhs)
        {
            return lhs + rhs;
        }

        // An engine object that was destroyed equals null, as with the engine's own ==.
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs is UnityEngine.Object || rhs is UnityEngine.Object)
                return (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
            return Equals(lhs, rhs);
        }

        public static float UnboxSingle(object value)
        {
            return Convert.ToSingle(value);
        }

        public static int UnboxInt32(object value)
        {
            return Convert.ToInt32(value);
        }
    }
}
