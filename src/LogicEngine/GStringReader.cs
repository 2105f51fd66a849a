using System;
using System.Collections.Generic;

namespace LogicEngine
{
    /// <summary>
    /// Parses the text of GStringWriter into a ReadItem tree. Each line is an indent, a tag, '.',
    /// a name and for fields '=' and the raw value: "O.name" opens an object, "P.name=value" is a
    /// field, "E.name" closes the open object. The value is split off at the first '=' only, since
    /// Base64 values end in '='.
    /// </summary>
    public class GStringReader : IDisposable
    {
        /// <summary>
        /// Synthetic root whose Fields and FieldList hold the top-level items. Null when the text
        /// has none.
        /// </summary>
        public ReadItem RootObject;

        /// <summary>
        /// Hash to instance cache of this read, filled by the generated readers.
        /// </summary>
        public Dictionary<int, object> Objects = new Dictionary<int, object>();

        public GStringReader(string data)
        {
            ReadItem root = newObject(null);
            List<ReadItem> stack = new List<ReadItem>();
            stack.Add(root);
            if (data != null)
            {
                foreach (string rawLine in data.Split('\n'))
                {
                    string line = rawLine.TrimEnd('\r').TrimStart(' ', '\t');
                    if (line.Length < 2 || line[1] != '.')
                        continue;
                    string rest = line.Substring(2);
                    ReadItem current = stack[stack.Count - 1];
                    switch (line[0])
                    {
                        case 'O':
                            {
                                ReadItem obj = newObject(rest);
                                add(current, obj);
                                stack.Add(obj);
                                break;
                            }
                        case 'P':
                            {
                                int eq = rest.IndexOf('=');
                                ReadItem field = ReadItem.Get(eq < 0 ? "" : rest.Substring(eq + 1));
                                field.Name = eq < 0 ? rest : rest.Substring(0, eq);
                                field.StringReader = this;
                                add(current, field);
                                break;
                            }
                        case 'E':
                            if (stack.Count > 1)
                                stack.RemoveAt(stack.Count - 1);
                            break;
                    }
                }
            }
            if (root.FieldList.Count > 0)
                RootObject = root;
            else
                ReadItem.Free(root);
        }

        private ReadItem newObject(string name)
        {
            ReadItem obj = ReadItem.Get(null);
            obj.Name = name;
            obj.StringReader = this;
            if (obj.Fields == null)
                obj.Fields = new Dictionary<string, ReadItem>();
            if (obj.FieldList == null)
                obj.FieldList = new List<ReadItem>();
            return obj;
        }

        private static void add(ReadItem parent, ReadItem item)
        {
            parent.Fields[item.Name] = item;
            parent.FieldList.Add(item);
        }

        public bool Exists(int hash)
        {
            return Objects.ContainsKey(hash);
        }

        public void Dispose()
        {
            Objects.Clear();
        }
    }
}
