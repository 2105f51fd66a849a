/*
 * Keeps key=value pairs from a text file in a dictionary, loading once in the constructor and
 * rewriting the whole file on every indexer assignment.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace LogicEngine
{
    public class IniFile
    {
        string fileName;

        Dictionary<string, string> dict = new Dictionary<string, string>(32);



        public IniFile(string fName)
        {
            fileName = fName;
            load();
        }

        public string this[string key]
        {
            get
            {
                string _value;
                // Missing keys return null.
                dict.TryGetValue(key, out _value);
                return _value;
            }
            set
            {
                dict[key] = value;
                save();
            }
        }

        public bool Exists(string key)
        {
            return dict.ContainsKey(key);
        }

        private void load()
        {
            if (File.Exists(fileName))
                using (StreamReader _sr = new StreamReader(fileName))
                {
                    while (_sr.Peek() != -1)
                    {
                        string _line = _sr.ReadLine();
                        // Lines without = are skipped, including the blank line that save appends.
                        // The split is at the first =, so "a=b=c" gives key "a" and value "b=c".
                        // Nothing is trimmed, and a repeated key keeps its last value.
                        if (_line != null && _line.IndexOf("=") > -1)
                        {
                            int _sep = _line.IndexOf("=");
                            dict[_line.Substring(0, _sep)] = _line.Substring(_sep + 1, _line.Length - _sep - 1);
                        }
                    }
                }
        }

        private void save()
        {
            try
            {
                // Nothing is written when the dictionary or the file name is empty, and any write
                // error is swallowed.
                if (dict.Count > 0)
                    if (fileName != "")
                    {
                        using (StreamWriter _sw = new StreamWriter(fileName, false))
                        {
                            foreach (string s in dict.Keys)
                                _sw.WriteLine(s + "=" + dict[s]);
                            _sw.WriteLine();
                        }

                    }
            }
            catch
            {
            }
        }
    }
}
