/*
 * Keeps a language dropdown and a language button group in step with the localization manager's
 * current language. Awake fills the dropdown from LangDB.Languages, syncs both controls to the
 * current language, and routes a pick from either control into SetLanguage. The manager's
 * OnLangChanged event then drives the resync, so a choice made in one control updates the other.
 * Both controls are optional, and each use checks for null.
 */
using System.Collections.Generic;
using LogicEngine;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace VALSAFEN.UI
{
    public class UILangSelect : MonoBehaviour
    {
        public UILanguageGroup LanguageGroup;
        public TMP_Dropdown Dropdown;

        void Awake()
        {
            CreateLangsList();
            // Runs the resync once at startup so the dropdown shows the current language before
            // any change event arrives.
            OnLangChanged(GM.LocalizationManager.CurrentLanguage);
            if (Dropdown != null)
                Dropdown.onValueChanged.AddListener(OnItemSelect);
                
            // Unsubscribed in OnDestroy.
            GM.LocalizationManager.OnLangChanged += OnLangChanged;
            
            LanguageGroup?.CreateGroup(GM.LocalizationManager.LangDB.Languages);
            LanguageGroup?.Select(GM.LocalizationManager.LangDB.GetData(GM.LocalizationManager.CurrentLanguage));
            if (LanguageGroup != null)
                LanguageGroup.OnClickItem += OnSelectLanguage;
        }

        void OnDestroy()
        {
            GM.LocalizationManager.OnLangChanged -= OnLangChanged;
        }

        private void OnSelectLanguage(LanguageData languageData)
        {
            GM.LocalizationManager.SetLanguage(languageData.Language);
        }

        void OnItemSelect(int index)
        {
            // The dropdown index is used directly as an index into LangDB.Languages. This relies
            // on CreateLangsList having added exactly one option per language, in the same order.
            LanguageData data = GM.LocalizationManager.LangDB.Languages[index];
            OnSelectLanguage(data);
        }

        void OnLangChanged(SystemLanguage lang)
        {
            LanguageGroup?.Select(GM.LocalizationManager.LangDB.GetData(GM.LocalizationManager.CurrentLanguage));
            if (Dropdown != null)
            {
                // The options are rebuilt on each change, so every label is read again from
                // TagValues after the switch.
                CreateLangsList();
                
                var langDB = GM.LocalizationManager.LangDB;
                LanguageData data = langDB.GetData(lang);
                // IndexOf runs on the same list that built the options, so the position it returns
                // is the matching dropdown row.
                int ind = langDB.Languages.IndexOf(data);
                Dropdown.value = ind;
            }
        }

        void CreateLangsList()
        {
            if (Dropdown != null)
            {
                Dropdown.ClearOptions();
                List<TMP_Dropdown.OptionData> list = new List<TMP_Dropdown.OptionData>();
                foreach (LanguageData langDBLanguage in GM.LocalizationManager.LangDB.Languages)
                {
                    TMP_Dropdown.OptionData option = new TMP_Dropdown.OptionData();
                    option.text = TagValues.GetValue(langDBLanguage.TagID);
                    option.image = langDBLanguage.Flag;
                    list.Add(option);
                }
                Dropdown.AddOptions(list);
            }
        }
    }
}
