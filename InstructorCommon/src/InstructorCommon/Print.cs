/*
 * Writes prefixed debug lines through the Windows `OutputDebugString` call, only while the shared
 * `Output` flag is on.
 */
using System;
using System.Runtime.InteropServices;

namespace InstructorCommon
{
    public static class Print
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern void OutputDebugString(string message);

        public static void OutputDebugMsg(string message)
        {
            // Each newline is replaced so every continued line, such as a stack trace line, keeps
            // the "sdInstructor" prefix.
            if (Output) OutputDebugString("sdInstructor :: " + message.Replace(Environment.NewLine, "sdInstructor :: |->"));
        }

        public static void OutputDebugException(Exception e)
        {
            OutputDebugMsg(e.Message);
            OutputDebugMsg(e.StackTrace);
        }

        public static bool Output = false;
    }
}
