/*
 * Keeps a set of language toggle buttons in step with the localization manager. The toggle for the
 * current language is switched on at start and after every language change. Switching a button's
 * toggle on requests that button's language.
 */
using System.Collections.Generic;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class LanguageSelectionController : MonoBehaviour
{
    public List<UILanguageButton> LanguageButtons = new List<UILanguageButton>();

    void Awake()
    {
        OnLangChanged(GM.LocalizationManager.CurrentLanguage);
        GM.LocalizationManager.OnLangChanged += OnLangChanged;

        // The handler ignores toggles being switched off. SetLanguage returns early when the
        // language is already current, so a toggle switched on by OnLangChanged does not set the
        // language a second time.
        LanguageButtons.ForEach(button => { button.Toggle.onToggleChanged.AddListener(toggle => { OnLanguageClick(button); }); });
    }

    void OnDestroy()
    {
        GM.LocalizationManager.OnLangChanged -= OnLangChanged;
    }

    void OnLangChanged(SystemLanguage language)
    {
        UILanguageButton found = LanguageButtons.Find(button => button.Language == language);
        if (found != null)
        {
            found.Toggle.IsOn = true;
        }
    }

    void OnLanguageClick(UILanguageButton languageButton)
    {
        if (languageButton.Toggle.IsOn)
        {
            SetLanguage(languageButton.Language);
        }
    }

    void SetLanguage(SystemLanguage language)
    {
        if (GM.LocalizationManager.CurrentLanguage == language)
        {
            return;
        }

        GM.LocalizationManager.SetLanguage(language);
    }
}
