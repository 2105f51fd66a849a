using System;
using System.Collections.Generic;
using UnityEngine;

namespace LogicEngine
{
    /// <summary>
    /// The languages the game ships, each with its tag file; loaded from Resources/Data/LanguagesDataDB.
    /// </summary>
    public class LanguagesDataDB : ScriptableObject
    {
        public List<LanguageData> Languages = new List<LanguageData>();

        /// <summary>
        /// Null when the language is not listed.
        /// </summary>
        public LanguageData GetData(SystemLanguage language)
        {
            return Languages.Find(data => data.Language == language);
        }
    }

    [Serializable]
    public class LanguageData
    {
        public SystemLanguage Language;
        /// <summary>
        /// Name of the .lang file in StreamingAssets/Data/Tags, without the extension.
        /// </summary>
        public string FileName;
        /// <summary>
        /// Tag of the language's own name, as shown in the language lists.
        /// </summary>
        public long TagID;
        public Sprite Flag;
        public bool UseMonospacing;
    }
}
