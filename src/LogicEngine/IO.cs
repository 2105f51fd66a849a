/*
 * Replaces Environment.NewLine with the marker #&1310 and back so text stays on one line; a null
 * argument returns an empty string.
 */
using System;


namespace LogicEngine
{
    public class IO
    {
        public static string String1310Encode(string s)
        {
            try { return s.Replace(Environment.NewLine, "#&1310"); }
            catch (Exception) { return ""; }
        }

        public static string String1310Decode(string s)
        {
            try { return s.Replace("#&1310", Environment.NewLine); }
            catch (Exception) { return ""; }
        }
    }
}
