using System;

namespace Dordalor.Client
{
    /// <summary>
    /// Type tests written as one call: the action or test runs only when the object is of the
    /// given type (a null is of no type), and a test of any other object is false.
    /// </summary>
    public static class ObjectEx
    {
        public static bool IfIs<T>(this object obj, Func<T, bool> test)
        {
            return obj is T typed && test(typed);
        }

        public static void IfIs<T>(this object obj, Action<T> action)
        {
            if (obj is T typed)
            {
                action(typed);
            }
        }
    }
}
