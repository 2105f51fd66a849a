using System;
using System.Globalization;
using System.Text;

namespace LogicEngine
{
    /// <summary>
    /// Record kinds of the FileString format, as the chars stored in FSItem.Mode. End and ObjectEnd
    /// are the same close record, Property and Pair the same single record.
    /// </summary>
    public static class FSMode
    {
        public const char Object = 'O';
        public const char Property = 'P';
        public const char Pair = 'P';
        public const char End = 'E';
        public const char ObjectEnd = 'E';
    }

    /// <summary>
    /// One record of the FileString format: 'O' opens an object or list, 'P' is a single value or
    /// reference, 'E' closes what the 'O' with the same FieldID opened. All members are raw
    /// strings; the As... methods parse Value.
    /// </summary>
    public class FSItem
    {
        public char Mode;
        public string Name;
        public string FieldID;
        public string ClassID;
        public string ListType;
        public string FieldType;
        public string StaticID;
        public string Hash;
        public string KeyValue;
        public string Value;

        public FSItem()
        {
        }

        public FSItem(char mode)
        {
            Mode = mode;
        }

        public int AsInt()
        {
            int v;
            int.TryParse(Value, out v);
            return v;
        }

        public long AsLong()
        {
            long v;
            long.TryParse(Value, out v);
            return v;
        }

        public bool AsBool()
        {
            bool v;
            bool.TryParse(Value, out v);
            return v;
        }

        public string AsString()
        {
            return Value;
        }

        /// <summary>
        /// Values are written with ToString() in the current culture; a value with the other
        /// decimal separator is read as well.
        /// </summary>
        public float AsFloat()
        {
            float v;
            if (!float.TryParse(Value, NumberStyles.Float, CultureInfo.CurrentCulture, out v) && Value != null)
                float.TryParse(Value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v);
            return v;
        }

        public DateTime AsDateTime()
        {
            DateTime v;
            if (!DateTime.TryParse(Value, CultureInfo.CurrentCulture, DateTimeStyles.None, out v))
                v = DateTime.MinValue;
            return v;
        }

        public long KeyAsLong()
        {
            long v;
            long.TryParse(KeyValue, out v);
            return v;
        }

        /// <summary>
        /// One line: the mode char, then " Key=value" for every member that is not null. Values are
        /// escaped (\\, \s space, \n, \r, \t) so that a line holds no space or line break of its own.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Mode);
            append(sb, "Name", Name);
            append(sb, "FieldID", FieldID);
            append(sb, "ClassID", ClassID);
            append(sb, "ListType", ListType);
            append(sb, "FieldType", FieldType);
            append(sb, "StaticID", StaticID);
            append(sb, "Hash", Hash);
            append(sb, "KeyValue", KeyValue);
            append(sb, "Value", Value);
            return sb.ToString();
        }

        private static void append(StringBuilder sb, string key, string value)
        {
            if (value == null)
                return;
            sb.Append(' ').Append(key).Append('=');
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case ' ': sb.Append("\\s"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default: sb.Append(c); break;
                }
            }
        }

        /// <summary>
        /// Reads a line written by ToString. Returns null for an empty line.
        /// </summary>
        public static FSItem Parse(string line)
        {
            if (string.IsNullOrEmpty(line))
                return null;
            FSItem item = new FSItem(line[0]);
            foreach (string part in line.Substring(1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                if (eq < 0)
                    continue;
                string value = unescape(part.Substring(eq + 1));
                switch (part.Substring(0, eq))
                {
                    case "Name": item.Name = value; break;
                    case "FieldID": item.FieldID = value; break;
                    case "ClassID": item.ClassID = value; break;
                    case "ListType": item.ListType = value; break;
                    case "FieldType": item.FieldType = value; break;
                    case "StaticID": item.StaticID = value; break;
                    case "Hash": item.Hash = value; break;
                    case "KeyValue": item.KeyValue = value; break;
                    case "Value": item.Value = value; break;
                }
            }
            return item;
        }

        private static string unescape(string s)
        {
            if (s.IndexOf('\\') < 0)
                return s;
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    i++;
                    switch (s[i])
                    {
                        case 's': sb.Append(' '); break;
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        default: sb.Append(s[i]); break;
                    }
                }
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
