/*
 * Throws an Exception when a condition is false, with the optional message and the caller's file
 * and line. Because of the Conditional attribute, calls and their argument expressions are dropped
 * unless ENABLE_ASSERT is defined.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace DRARITEC.Generic {
    public static class Assert
    {
        [Conditional("ENABLE_ASSERT")]
        public static void Is(bool condition, string message = null)
        {
            if (!condition)
            {
                var assertMessage = new StringBuilder();
                
                assertMessage.Append("ASSERT");
                if (!string.IsNullOrEmpty(message)) {
                    assertMessage.Append(" : ").Append(message);
                }

                var top = new StackTrace(true).GetFrame(1);
                assertMessage.Append(" (at ")
                    .Append(top.GetFileName()).Append(":")
                    .Append(top.GetFileLineNumber()).Append(")");
                
                throw new Exception(assertMessage.ToString());
            }
        }       
    }
}
