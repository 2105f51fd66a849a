/*
 * Holds one node of parsed text data: a Name, a raw string Value and, for objects, child nodes by
 * name in Fields and by position in FieldList. The keyed Read methods look up a child and parse
 * its Value, while the parameterless ones parse this node's own Value. Both return the type's
 * default when the entry is missing or does not parse, which matches a writer that leaves default
 * values out. Items are recycled through a static Pool: Get takes one out or creates one, and Free
 * clears it and puts it back, so a freed item must not be used again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;


namespace LogicEngine
{
    /// <summary>
    /// Дополнительные данные в строках для пересылки по тцп или записи в файл
    /// </summary>
    public class ReadItem
    {
        public string Name;
        public string Value;

        public Dictionary<string, ReadItem> Fields;
        public List<ReadItem> FieldList;

        public GStringReader StringReader;

        /// <summary>
        /// Static and shared by every caller; pooled items keep their emptied Fields and FieldList
        /// instances.
        /// </summary>
        public static Queue<ReadItem> Pool = new Queue<ReadItem>();





        public static ReadItem Get(string dat)
        {
            if (Pool.Count > 0)
            {
                // Free already cleared Name and StringReader on a pooled item. Only Value is
                // set here.
                ReadItem _r = Pool.Dequeue();
                _r.Value = dat;
                return _r;
            }
            else
            {
                // A new item has null Fields and FieldList, so the keyed reads return defaults
                // until something fills them.
                ReadItem _r = new ReadItem();
                if (dat != null)
                    _r.Value = dat;
                return _r;
            }
        }

        public static void Free(ReadItem oc)
        {
            if (oc.Fields != null)
                oc.Fields.Clear();
            if (oc.FieldList != null)
                oc.FieldList.Clear();

            // Value becomes empty rather than null, and the collections are emptied but kept
            // rather than released.
            oc.Value = "";
            oc.Name = null;
            oc.StringReader = null;
            Pool.Enqueue(oc);
        }

        public void Free()
        {
            // Children in Fields go back to the pool first, depth first; FieldList is only cleared
            // by the static Free, and its items are not freed here.
            if (Fields != null)
                foreach (ReadItem _o in this.Fields.Values)
                    _o.Free();

            Free(this);
        }

        public bool IsObject
        {
            // An object with no fields reports false, the same as a plain value.
            get { return Fields != null && Fields.Count > 0; }
        }

        public override string ToString()
        {
            // Uses the first that applies of "Name (Value)", Name, Value, the ToString of a child
            // called Name, or an empty string; e.g. Name "Hp" with Value "5" gives "Hp (5)".
            if (!string.IsNullOrEmpty(Name))
            {
                if (!string.IsNullOrEmpty(Value))
                    return Name + " (" + Value + ")";
                else
                    return Name;
            }
            else
            {
                if (!string.IsNullOrEmpty(Value))
                    return Value;
                else
                {
                    if (Fields != null)
                    {
                        if (Fields.ContainsKey("Name"))
                            return Fields["Name"].ToString();
                    }
                    return "";
                }
            }
        }

        public ReadItem ReadObject(string name)
        {
            if (Fields == null || !Fields.ContainsKey(name))
                return null;

            return Fields[name];
        }

        public ReadItem ReadObject(int num)
        {
            // A position at or past the end returns null; FieldList must not be null here.
            if (FieldList.Count <= num)
                return null;

            return FieldList[num];
        }





        private string checkSeparator(string str)
        {
            // Turns a number written with either decimal separator into the current culture's
            // form: with "." as separator "3,25" becomes "3.25", and with "," as separator "3.25"
            // becomes "3,25".
            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                return str.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            else
                return str.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
        }


        public byte ReadByte(string s)
        {
            byte _v = 0;
            // A null Fields dictionary, a missing key or text that does not parse all give 0,
            // because TryParse sets the out value to 0 on failure.
            if (Fields != null)
                if (Fields.ContainsKey(s))
                    byte.TryParse(Fields[s].Value, out _v);
            return _v;
        }

        public short ReadInt16(string s)
        {
            short _v = 0;
            if (Fields != null)
                if (Fields.ContainsKey(s))
                    short.TryParse(Fields[s].Value, out _v);
            return _v;
        }

        public int ReadInt32(string s)
        {
            int _v = 0;
            if (Fields != null)
                if (Fields.ContainsKey(s))
                    int.TryParse(Fields[s].Value, out _v);
            return _v;
        }

        public long ReadInt64(string s)
        {
            long _v = 0;
            if (Fields != null)
                if (Fields.ContainsKey(s))
                    long.TryParse(Fields[s].Value, out _v);
            return _v;
        }

        public ushort ReadUInt16(string s)
        {
            ushort _v = 0;
            if (Fields != null)
                if (Fields.ContainsKey(s))
                    ushort.TryParse(Fields[s].Value, out _v);
            return _v;
        }

        public uint ReadUInt32(string s)
        {
            uint _v = 0;
            if (Fields != null)
                if (Fields.ContainsKey(s))
                    uint.TryParse(Fields[s].Value, out _v);
            return _v;
        }

        public ulong ReadUInt64(string s)
        {
            ulong _v = 0;
            if (Fields != null)
                if (Fields.ContainsKey(s))
                    ulong.TryParse(Fields[s].Value, out _v);
            return _v;
        }

        public float ReadSingle(string s)
        {
            float _v = 0;
            if (Fields != null)
                if (Fields.ContainsKey(s))
                {
                    // The normalised text is written back into the child's Value, so later reads
                    // see the current culture's separator.
                    Fields[s].Value = checkSeparator(Fields[s].Value);
                    float.TryParse(Fields[s].Value, out _v);
                }
            return _v;
        }

        public double ReadDouble(string s)
        {
            double _v = 0;
            if (Fields != null)
                if (Fields.ContainsKey(s))
                {
                    Fields[s].Value = checkSeparator(Fields[s].Value);
                    double.TryParse(Fields[s].Value, out _v);
                }
            return _v;
        }

        public bool ReadBoolean(string s)
        {
            bool _v = false;
            if (Fields != null)
                if (Fields.ContainsKey(s))
                    bool.TryParse(Fields[s].Value, out _v);
            return _v;
        }

        public DateTime ReadDateTime(string s)
        {
            DateTime _v = DateTime.MinValue;
            if (Fields != null)
                if (Fields.ContainsKey(s))
                    DateTime.TryParseExact(Fields[s].Value, "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out _v);
            return _v;
        }

        public string ReadString(string s)
        {
            string _v = "";
            if (Fields != null)
                if (Fields.ContainsKey(s))
                {
                    // A null Value still yields an empty string because the decoder catches the
                    // exception.
                    _v = IO.String1310Decode(Fields[s].Value);
                }
            return _v;
        }

        public byte[] ReadBytes(string s)
        {
            byte[] _v = null;
            if (Fields != null)
                if (Fields.ContainsKey(s))
                {
                    // Unlike ReadString there is no emptiness check: an empty Value gives an empty
                    // array, and text that is not Base64 throws FormatException.
                    _v = Convert.FromBase64String(Fields[s].Value);
                }
            return _v;
        }

        public byte ReadByte()
        {
            byte _v = 0;
            if (!string.IsNullOrEmpty(Value))
                byte.TryParse(Value, out _v);
            return _v;
        }

        public short ReadInt16()
        {
            short _v = 0;
            if (!string.IsNullOrEmpty(Value))
                short.TryParse(Value, out _v);
            return _v;
        }

        public int ReadInt32()
        {
            int _v = 0;
            if (!string.IsNullOrEmpty(Value))
                int.TryParse(Value, out _v);
            return _v;
        }

        public long ReadInt64()
        {
            long _v = 0;
            if (!string.IsNullOrEmpty(Value))
                long.TryParse(Value, out _v);
            return _v;
        }

        public ushort ReadUInt16()
        {
            ushort _v = 0;
            if (!string.IsNullOrEmpty(Value))
                ushort.TryParse(Value, out _v);
            return _v;
        }

        public uint ReadUInt32()
        {
            uint _v = 0;
            if (!string.IsNullOrEmpty(Value))
                uint.TryParse(Value, out _v);
            return _v;
        }

        public ulong ReadUInt64()
        {
            ulong _v = 0;
            if (!string.IsNullOrEmpty(Value))
                ulong.TryParse(Value, out _v);
            return _v;
        }

        public float ReadSingle()
        {
            float _v = 0;
            if (!string.IsNullOrEmpty(Value))
                float.TryParse(checkSeparator(Value), out _v);
            return _v;
        }

        public double ReadDouble()
        {
            double _v = 0;
            if (!string.IsNullOrEmpty(Value))
                double.TryParse(checkSeparator(Value), out _v);
            return _v;
        }

        public bool ReadBoolean()
        {
            bool _v = false;
            if (!string.IsNullOrEmpty(Value))
                bool.TryParse(Value, out _v);
            return _v;
        }

        public DateTime ReadDateTime()
        {
            DateTime _v = DateTime.MinValue;
            if (!string.IsNullOrEmpty(Value))
                DateTime.TryParseExact(Value, "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out _v);
            return _v;
        }

        public string ReadString()
        {
            string _v = "";
            if (!string.IsNullOrEmpty(Value))
            {
                _v = IO.String1310Decode(Value);
            }
            return _v;
        }

        public byte[] ReadBytes()
        {
            byte[] _v = null;
            if (!string.IsNullOrEmpty(Value))
            {
                // A null or empty Value gives null, while invalid Base64 throws FormatException.
                _v = Convert.FromBase64String(Value);
            }
            return _v;
        }

        public bool Exists(string key)
        {
            // Checks presence only; a field that is present but holds unparsable text still reads
            // as the default.
            return Fields != null && Fields.ContainsKey(key);
        }
    }
}
