/*
 * Routes error and log messages to optional static handlers and does nothing when no handler is
 * attached; also holds a shared seeded random generator and a list helper.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using UnityEngine;

namespace LogicEngine
{
    public static class Error
    {
        public delegate void OnErrorEvent(string err, string param);
        public static OnErrorEvent OnError = null;
        public static OnErrorEvent OnLog = null;



        public static void AddError(string err, string param = "")
        {
            if (OnError != null)
                OnError(err, param);
        }

        /// <summary>
        /// Prefixes the message with the calling method's name and passes the exception's stack
        /// frames as the second argument.
        /// </summary>
        public static void AddError(Exception ex)
        {
            if (OnError != null)
                OnError(GetCurrentMethodName() + " " + ex.Message, getLineNum(ex));
        }

        public static void AddLog(string message)
        {            
            if(OnLog != null)
                OnLog(message, "");
        }

        private static string getLineNum(Exception ex)
        {
            StackFrame[] frames = new StackTrace(ex, true).GetFrames();
            string framesText = "";
            if (frames != null)
                foreach (StackFrame sf in frames)
                {
                    // Line and column come out as 0 when the frame has no file information.
                    framesText += " Method: " + sf.GetMethod().Name + " Line=" + sf.GetFileLineNumber() + " Pos=" + sf.GetFileColumnNumber() + " ; ";
                }

            return framesText;
        }


        private static string GetCurrentMethodName()
        {
            try
            {
                // Frame 1 is the method that called GetCurrentMethodName; any exception while
                // reading it yields an empty string.
                var st = new StackFrame(1, true);
                return st.GetMethod().ReflectedType.Name + "." + st.GetMethod().Name + "()";
            }
            catch (Exception)
            {
                return "";
            }
        }
    }

    public static class Global
    {
        public static int LoadSaveDelay = 0;

        public static System.Random Random = new System.Random(Environment.TickCount);

        /// <summary>
        /// Returns the index where the item lands: on a list of 3 items it returns 3.
        /// </summary>
        public static int AddItem<T>(this List<T> list, T item)
        {
            int index = list.Count;
            list.Add(item);
            return index;
        }

    }
}
