/*
 * Holds one process-wide table of localized strings keyed by long tag ids. Load fills Values from
 * a language file and DefValues from the English.lang beside it. GetValue reads Values first,
 * falls back to DefValues when the entry is missing or empty, then expands {TAGID:<...>}
 * references one level deep. SetValue raises NeedSave, and Save writes only Values to FileName or
 * a given path, while LoadMod merges a mod's copy of the current language file over what is
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace LogicEngine {

public static class TagValues {

    /// <summary>
    /// Raised by SetValue only when a value changes; Save writes nothing while it is false and
    /// clears it after writing.
    /// </summary>
    public static bool NeedSave = false;

    public static string FileName = "";
    public static Dictionary<long, string> Values = new Dictionary<long, string>();
    public static Dictionary<long, string> DefValues = new Dictionary<long, string>();
    public static Dictionary<string, long> Tags = new Dictionary<string, long>();
    public static string CurrLangFile;
    public static string CurrDefFile;

    /// <summary>
    /// Storing the text already held is a no-op, so it does not raise NeedSave.
    /// </summary>
    public static void SetValue(long tagID, string val)
    {
        if (Values.ContainsKey(tagID) && Values[tagID] == val) return;
        Values[tagID] = val;
        NeedSave = true;
    }

    /// <summary>
    /// A match is exactly 26 characters: the 8-character prefix "{TAGID:&lt;", 16 hex digits and
    /// "&gt;}".
    /// </summary>
    private static Regex reg = new Regex(@"{TAGID:<[a-fA-F0-9]{16}>}");

    /// <summary>
    /// Replaces each reference with the referenced tag's text, from Values or else DefValues, or
    /// with an empty string if neither has it; matches come from the original string, so references
    /// inside substituted text stay unexpanded.
    /// </summary>
    private static string getSubTag(string s)
    {
        if (s.Contains("{TAGID:<"))
        {
            foreach (Match match in reg.Matches(s))
            {
                if (match.Value.Length > 24)
                {
                    // Characters 8 to 23 of the match are the 16 hex digits of the referenced id.
                    long subTag = Uin.FromString(match.Value.Substring(8, 16));
                    string subValue;
                    Values.TryGetValue(subTag, out subValue);
                    if (string.IsNullOrEmpty(subValue))
                        DefValues.TryGetValue(subTag, out subValue);
                    if (subValue == null) subValue = "";
                    s = s.Replace(match.Value, subValue);
                }
            }
        }
        return s;
    }

    /// <summary>
    /// Returns null when DefValues lacks the tag and Values has no non-empty entry for it.
    /// </summary>
    public static string GetValue(long tagID)
    {
        string val;
        Values.TryGetValue(tagID, out val);
        if (string.IsNullOrEmpty(val))
            DefValues.TryGetValue(tagID, out val);
        if (!string.IsNullOrEmpty(val) && val.Contains("{TAGID:<"))
        {
            val = getSubTag(val);
        }
        return val;
    }

    /// <summary>
    /// True even if the stored text is empty, in which case GetValue can still return empty or
    /// null.
    /// </summary>
    public static bool HasValue(long tagID)
    {
        return Values.ContainsKey(tagID) || DefValues.ContainsKey(tagID);
    }

    public static bool HasLangValue(long tagID)
    {
        return Values.ContainsKey(tagID);
    }

    /// <summary>
    /// Expects an earlier Load to have set CurrLangFile; e.g. a current file Lang.lang and a mod at
    /// Mods/A/mod.cfg give Mods/A/Languages/Lang.lang.
    /// </summary>
    public static void LoadMod(string modFileName)
    {
        var lang = Path.GetDirectoryName(modFileName) + "/Languages/" + Path.GetFileName(TagValues.CurrLangFile);
        if (File.Exists(lang))
            Load(lang, true);
    }
    
    public static void Load(string fName, bool isMod = false)
    {
        // For a main language file, FileName is set even when the file is missing, so a later
        // Save still writes to this path.
        if (!isMod)
            TagValues.FileName = fName;
        if (File.Exists(fName))
        {
            // A mod load keeps existing entries and overwrites only the ids it redefines.
            if (!isMod)
                Values.Clear();
            // Set to whatever file was read, so after a mod load it names the mod's file.
            CurrLangFile = fName;
            using (var sr = new GStringReader(File.ReadAllText(fName)))
            {
                // Only the first child object of the root is read; its field names are the tag
                // ids.
                if (sr.RootObject != null && sr.RootObject.FieldList != null && sr.RootObject.FieldList.Count > 0)
                {
                    var root = sr.RootObject.FieldList[0];
                    if (root != null && root.FieldList != null && root.FieldList.Count > 0)
                    {
                        foreach (var item in root.FieldList)
                        {
                            long id;
                            // A name that is not a number, or is 0, leaves id at 0 and the entry
                            // is skipped.
                            long.TryParse(item.Name, out id);
                            if (id != 0)
                            {
                                // A section named Tags holds Base64 text; any other section,
                                // including the TagsUTF8 one Save writes, holds plain text with
                                // "#&1310" standing for a line break.
                                if (root.Name == "Tags")
                                {
                                    Values[id] = Utils.Base64Decode(item.Value);
                                }
                                else
                                {
                                    var val = item.Value.Replace("#&1310", System.Environment.NewLine);
                                    Values[id] = val;
                                }
                            }
                        }
                    }
                }
            }

            // The fallback is only read when the language file itself exists.
            var eng = Path.GetDirectoryName(fName) + "/English.lang";
            if (File.Exists(eng))
            {
                if (!isMod)
                    DefValues.Clear();
                CurrDefFile = eng;
                using (var sr = new GStringReader(File.ReadAllText(eng)))
                {
                    if (sr.RootObject != null && sr.RootObject.FieldList != null && sr.RootObject.FieldList.Count > 0)
                    {
                        var root = sr.RootObject.FieldList[0];
                        if (root != null && root.FieldList != null && root.FieldList.Count > 0)
                        {
                            foreach (var item in root.FieldList)
                            {
                                long id;
                                long.TryParse(item.Name, out id);
                                if (id != 0)
                                {
                                    if (root.Name == "Tags")
                                    {
                                        DefValues[id] = Utils.Base64Decode(item.Value);
                                    }
                                    else
                                    {
                                        var val = item.Value.Replace("#&1310", System.Environment.NewLine);
                                        DefValues[id] = val;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public static void Save(string fName = "")
    {
        if (NeedSave)
        {
            string fileName = TagValues.FileName ;
            if (fName != "")
                fileName = fName;
            using (var sw = new GStringWriter())
            {
                sw.WriteObject("TagsUTF8");
                foreach (var item in Values)
                {
                    var val = item.Value.Replace(System.Environment.NewLine, "#&1310");
                    sw.WriteField(item.Key.ToString(), val);
                }

                sw.WriteEndObject("TagsUTF8");
                File.WriteAllText(fileName, sw.ToString(), Encoding.UTF8);
            }

            // Not reached if writing throws, so NeedSave then stays set.
            NeedSave = false;
        }
    }

}

}
