// Stand-in for the two UnityScript runtime helpers that the compiled scripts call (Boo.Lang and
// UnityScript.Lang are not served): only the members that the scripts use.
using System;
using System.Collections;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string left, string right)
        {
            return left + right;
        }

        public static object Coerce(object value, Type type)
        {
            return type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type);
        }
    }
}

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object collection)
        {
            return ((IEnumerable)collection).GetEnumerator();
        }

        // Writes a changed loop variable back into the collection. The only collection the
        // scripts loop over is a Transform, whose children cannot be replaced that way.
        public static void Update(IEnumerator enumerator, object current)
        {
        }
    }
}
