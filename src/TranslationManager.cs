using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Holds the texts of the language saved as CurrentTranslation ("French", anything else English),
/// read from Translations/&lt;language&gt;.txt beside the game, one key=text per line.
/// </summary>
public class TranslationManager : MonoBehaviour {

    private Dictionary<string, string> texts;
    private string loadedLanguage;

    /// <summary>
    /// Loaded on the first read, and reloaded whenever the saved language differs from the loaded
    /// one, so the GetTranslationByKey.applyChange calls after a language change get the new texts.
    /// </summary>
    public Dictionary<string, string> translation
    {
        get
        {
            string language = PlayerPrefs.GetString("CurrentTranslation") == "French" ? "French" : "English";
            if (language != loadedLanguage)
                Load(language);
            return texts;
        }
    }

    /// <summary>
    /// Each line is split at its first '='; lines without one are skipped.
    /// </summary>
    void Load(string language)
    {
        texts = new Dictionary<string, string>();
        foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Translations", language + ".txt")))
        {
            int i = line.IndexOf('=');
            if (i > 0)
                texts[line.Substring(0, i)] = line.Substring(i + 1);
        }
        loadedLanguage = language;
    }
}
