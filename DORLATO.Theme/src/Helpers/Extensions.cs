/*
 * Extension helpers that write an exception's message, or a plain string, to the debug output
 * through Debug.WriteLine.
 */
using System;
using System.Diagnostics;

namespace DORLATO.Theme.Helpers
{
    internal static class Extensions
    {
        internal static void DebugOutput(this Exception ex)
        {
            Debug.WriteLine(ex.Message);
        }
        internal static void Trace(this string message)
        {
            Debug.WriteLine(message);
        }
    }
}
