/*
 * Loads the tag text for the chosen language and keeps a matching hyphenator. The constructor runs
 * Init, which reads the language from the user config and loads its tags, while SetLanguage saves
 * a new choice to the config and reloads. Each load swaps in that language's tag file, records the
 * language, raises OnLangChanged and then rebuilds the hyphenator. GetTagValue reads the loaded
 * tags and falls back to default values.
 */
using System.Diagnostics;
using System.Collections.Generic;
using LogicEngine;
using NHyphenator;
using NHyphenator.Loaders;
using UnityEngine;
using VALSAFEN;
using Debug = UnityEngine.Debug;

public class LocalizationManager
{
    public System.Action<SystemLanguage> OnLangChanged;

    public SystemLanguage CurrentLanguage;

    private bool isInit;
    private ResourceHyphenatePatternsLoader _hyphenateLoader;
    private Hyphenator _hypenator;
    private LanguagesDataDB _langDB;
    /// <summary>
    /// Soft hyphen, which is displayed only where a word is broken at the end of a line.
    /// </summary>
    const string HyphenateSymbol = "\u00AD";

    public LanguagesDataDB LangDB
    {
        get
        {
            // Loaded from Resources on the first read and cached after that; the setter can
            // replace it.
            if (_langDB == null)
            {
                _langDB = Resources.Load<LanguagesDataDB>("Data/LanguagesDataDB");
            }

            return _langDB;
        }
        set { _langDB = value; }
    }

    string fileFormat = ".lang";

    public List<SystemLanguage> Languages = new List<SystemLanguage>
    {
        SystemLanguage.English,
        SystemLanguage.Russian,
        SystemLanguage.Chinese,
        SystemLanguage.Japanese,
        SystemLanguage.Korean,
        SystemLanguage.German,
        SystemLanguage.French
    };

    public Dictionary<SystemLanguage, string> LangsDict = new Dictionary<SystemLanguage, string>
    {
        { SystemLanguage.English, "English" },
        { SystemLanguage.Russian, "Russian" },
        { SystemLanguage.Chinese, "Chinese" },
        { SystemLanguage.Japanese, "Japanese" },
        { SystemLanguage.Korean, "Korean" },
        { SystemLanguage.German, "German" },
        { SystemLanguage.French, "French" }
    };

    public LocalizationManager()
    {
        Init();
    }


    public void Init()
    {
        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Start();
        CurrentLanguage = GM.UserConfigManager.Config.Data.Language;
        InitTags();
        isInit = true;
        stopwatch.Stop();
        // Milliseconds are divided by 1000 to give seconds, so 250 ms is logged as 0.25s.
        Debug.Log("LocalizationManager loaded - " + (stopwatch.ElapsedMilliseconds / 1000f) + "s");
    }

    public void InitTags()
    {
        LoadTags(CurrentLanguage);
    }

    public void SetLanguage(SystemLanguage language)
    {
        // Choosing the current language does nothing, so there is no reload and no event.
        if (CurrentLanguage == language)
        {
            return;
        }

        GM.UserConfigManager.SetLanguage(language);
        LoadTags(language);
    }

    private void LoadTags(SystemLanguage language)
    {
        LanguageData langData = LangDB.Languages.Find(data => data.Language == language);

        // When no entry matches, the old tags stay loaded, yet the language is still recorded and
        // the event still fires.
        if (langData != null)
            TagValues.Load(Application.streamingAssetsPath + "/Data/Tags/" + langData.FileName + fileFormat);

        CurrentLanguage = language;

        // Handlers run before the hyphenator below is rebuilt, so any hyphenation inside them
        // still uses the previous language's patterns.
        OnLangChanged?.Invoke(language);


        if (language == SystemLanguage.Russian)
        {
            _hyphenateLoader = new ResourceHyphenatePatternsLoader(HyphenatePatternsLanguage.RuRu);
            _hypenator = new Hyphenator(_hyphenateLoader, HyphenateSymbol);
        }
        else if (language == SystemLanguage.English)
        {
            // English uses the loader's default patterns; every other language gets no hyphenator,
            // and Hypnenate then returns text unchanged.
            _hyphenateLoader = new ResourceHyphenatePatternsLoader();
            _hypenator = new Hyphenator(_hyphenateLoader, HyphenateSymbol);
        }
        else
        {
            _hyphenateLoader = null;
            _hypenator = null;
        }
    }

    public string Hypnenate(string text)
    {
        if (_hypenator != null)
            return _hypenator.HyphenateText(text);
        return text;
    }

    public static string GetTagValue(long id)
    {
        string text = "";
        // ID 0 always gives an empty string. Otherwise current tags take priority over defaults,
        // and an unknown ID also gives an empty string.
        if (id == 0) return text;
        if (TagValues.Values.ContainsKey(id))
        {
            text = TagValues.Values[id];
        }
        else if (TagValues.DefValues.ContainsKey(id))
        {
            text = TagValues.DefValues[id];
        }

        return text;
    }
}
