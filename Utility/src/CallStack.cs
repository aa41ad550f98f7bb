using System.Collections.Generic;
using System.Diagnostics;

namespace Utility
{
    /// <summary>
    /// Provides a mechanism to get the name of a method on the stack.
    /// </summary>
    public class CallStack
    {
        /// <summary>
        /// Gets the current stack with '<' separating each method on the stack.
        /// </summary>
        public static string Stack
        {
            get
            {
                string stackString = "";
                // Frame 0 is this getter itself, so the loop starts at 1 and the caller comes
                // first.
                StackFrame[] stackFrames = new StackTrace().GetFrames();
                // With frames A, B, C after the getter, the result is "A<B<C", with no trailing
                // separator.
                for (int i = 1; i < stackFrames.Length; i += 1)
                {
                    stackString += stackFrames[i].GetMethod().Name;
                    if (i < stackFrames.Length - 1)
                    {
                        stackString += "<";
                    }
                }
                return stackString;
            }
        }
    }
}
