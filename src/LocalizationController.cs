/*
 * Loads per-language key/value text tables from Resources and looks strings up in them. Awake maps
 * the device system language to a language code. Start then loads "Txt/masterText_" plus that code
 * and the en-US table, and parses each into its own dictionary. LocalizedString reads the selected
 * table and falls back to the English table for keys missing there, giving an empty string when
 * neither has the key. Instance() finds a component in the scene or builds one, running Start by
 * hand so lookups work at once.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;

/// <summary>
/// Codes double as resource-name suffixes: masterTextFileName plus "fr" names the resource
/// masterText_fr.
/// </summary>
public static class LocalizationConstants {
    //Most of the strings are in the master text file.
    //Use this and ForcedEnglishString if you think someone might misspell a key for LocalizedString();
    public static string Language_French = "fr";
    public static string Language_Italian = "it";
    public static string Language_German = "de";
    public static string Language_CastilianSpanish = "es_ES";
    public static string Langauge_LatinAmericanSpanish = "es-419";
    public static string Language_BrazilianPortuguese = "pt-BR";
    public static string Language_UnitedStatesEnglish = "en-US";
    public static string masterTextFileName = "masterText_";
}

public class LocalizationController : CSMonoBehaviour {
    /// <summary>
    /// Filled in Awake with the supported codes, and only by the first instance.
    /// </summary>
    public List<string> LanguageArray;
    public string SelectedLanguage;

    /// <summary>
    /// Raw bytes of the selected language table; null until Start runs, which Instance() uses to
    /// tell that loading is still needed.
    /// </summary>
    private byte[] MasterTextFile;
    private TextAsset MasterTextFileTextAsset;
    private byte[] EnglishMasterTextFile;
    public Dictionary<string, string> textDictionary;
    public Dictionary<string, string> englishtextDictionary;
    /// <summary>
    /// Used both as the fallback selection and as the table that ForcedEnglishString reads.
    /// </summary>
    string defaultLanguage = "en-US";

    // Prevents multiple instances from being created
    // Create a static reference to our Instance
    private static LocalizationController instance = null;

    void Awake() {
        // Only the first instance is made persistent and fills LanguageArray; a later instance is
        // not destroyed and still runs the rest of Awake and its own Start.
        if(instance == null) {

            // Setting the instance variable to this GameObject
            instance = this;

            // Keeping our manager persistent across every level
            DontDestroyOnLoad(transform.gameObject);

            // Add our important stuff here
            LanguageArray = new List<string>();
            LanguageArray.Add(LocalizationConstants.Language_French);
            LanguageArray.Add(LocalizationConstants.Language_Italian);
            LanguageArray.Add(LocalizationConstants.Language_German);
            LanguageArray.Add(LocalizationConstants.Language_CastilianSpanish);
            LanguageArray.Add(LocalizationConstants.Langauge_LatinAmericanSpanish);
            LanguageArray.Add(LocalizationConstants.Language_BrazilianPortuguese);
            LanguageArray.Add(LocalizationConstants.Language_UnitedStatesEnglish);
            LanguageArray.Add("zh-S");
            LanguageArray.Add("zh-T");
            LanguageArray.Add("ja");
            LanguageArray.Add("ko");
            LanguageArray.Add("ru");
            LanguageArray.Add("ar");
            LanguageArray.Add("tr");

        }

        // The argument is ignored; the choice is made from Application.systemLanguage inside the
        // method.
        SelectedLanguage = LanguageUsingPreferredLanguage(Application.systemLanguage.ToString());
    }

    public string DefaultLanguage() {
        return defaultLanguage;
    }

    void Start() {
        if(SelectedLanguage == null || SelectedLanguage == string.Empty) {
            Debug.LogWarning("Default Language");
            SelectedLanguage = defaultLanguage;
        }

        Debug.Log("Txt/" + LocalizationConstants.masterTextFileName + SelectedLanguage);
        // With SelectedLanguage "fr" this loads Txt/masterText_fr; the cast and .bytes expect that
        // asset to exist.
        MasterTextFileTextAsset = (TextAsset)Resources.Load("Txt/" + LocalizationConstants.masterTextFileName + SelectedLanguage);
        MasterTextFile = MasterTextFileTextAsset.bytes;

        CreateTextDictionary();
        CreateEnglishTextDictionary();
    }

    /// <summary>
    /// Searches the scene on every call, so the static field holds the latest search result. When
    /// nothing is found, AddComponent runs Awake at once, and Start is then called by hand so the
    /// dictionaries are filled before returning; Unity will still call Start again on its own
    /// schedule.
    /// </summary>
    public static LocalizationController Instance() {
        instance = FindObjectOfType(typeof(LocalizationController)) as LocalizationController;


        // If it is still null, create a new instance
        if(instance == null) {
            instance = new GameObject("LocalizationController").AddComponent<LocalizationController>();
            if(instance.MasterTextFile == null) {
                instance.Start();
            }
        }

        return instance;
    }

    private void CreateTextDictionary() {
        // If the reader yields null, LocalizedString returns each key unchanged.
        ByteReader reader = new ByteReader(MasterTextFile);
        textDictionary = reader.ReadDictionary();

        if(textDictionary != null) {
            Debug.Log("Dictionary exists");

        } else {
            Debug.Log("Dictionary is blank");
        }

    }

    private void CreateEnglishTextDictionary() {
        // Always the en-US table, whatever SelectedLanguage is, so with en-US selected the same
        // file is parsed twice.
        EnglishMasterTextFile = ((TextAsset)Resources.Load("Txt/" + LocalizationConstants.masterTextFileName + defaultLanguage)).bytes;
        ByteReader reader = new ByteReader(EnglishMasterTextFile);
        englishtextDictionary = reader.ReadDictionary();
        if(englishtextDictionary != null) {
            Debug.Log("Dictionary exists");

        } else {
            Debug.Log("Dictionary is blank");
        }
    }

    string LanguageUsingPreferredLanguage(string LanguageKey) {
        // Spanish maps to "es-ES", so Start looks for Txt/masterText_es-ES.
        if(Application.systemLanguage.ToString() == "Spanish") {
            return "es-ES";
        }

        if(Application.systemLanguage.ToString() == "Portuguese") {
            return LocalizationConstants.Language_BrazilianPortuguese;
        }


        if(Application.systemLanguage.ToString() == "French") {
            return LocalizationConstants.Language_French;
        }

        if(Application.systemLanguage.ToString() == "German") {
            return LocalizationConstants.Language_German;
        }

        if(Application.systemLanguage.ToString() == "Italian") {
            return LocalizationConstants.Language_Italian;
        }

        if(Application.systemLanguage.ToString() == "Korean") {
            return "ko";
        }

        if(Application.systemLanguage.ToString() == "Japanese") {
            return "ja";
        }

        if(Application.systemLanguage.ToString() == "Chinese") {
            // Reads a stored preference: a value containing "Hant" gives traditional "zh-T";
            // anything else, including an unset key read as "", gives "zh-S".
            if(PlayerPrefs.GetString("YourLanguageKey").Contains("Hant")) {
                return "zh-T";
            } else {
                return "zh-S";
            }
        }

        // Every system language not matched above gets en-US.
        return defaultLanguage;
    }

    /// <summary>
    /// With SelectedLanguage "fr", ("Intro", "Audio") gives "Audio/Intro_fr".
    /// </summary>
    public string LocalizedFilePath(string baseFileName, string baseDirectory) {
        return baseDirectory + "/" + baseFileName + "_" + SelectedLanguage;

    }

    public string LocalizedString(string textToLocalize) {
        string result = string.Empty;
        string StringKey = textToLocalize;

        // With no selected table, or a null key, the key itself comes back unchanged.
        if(textDictionary != null && textToLocalize != null) {

            if(!textDictionary.ContainsKey(textToLocalize)) {
                Debug.LogWarning("No text found for the entered StringType");
                // A missing key goes to the English table, which returns the English text or an
                // empty string.
                textToLocalize = ForcedEnglishString(StringKey);
                return textToLocalize;
            }

            if(textDictionary.TryGetValue(textToLocalize, out result)) {
                Debug.LogWarning("found " + result);
                return result;
            } else {
                return textToLocalize;
            }
        } else {
            return textToLocalize;
        }

    }

    /// <summary>
    /// Reads only the English table; a key missing there is logged as an error and yields an empty
    /// string.
    /// </summary>
    public string ForcedEnglishString(string textToLocalize) {
        string result = string.Empty;
        string StringKey = textToLocalize;

        if(englishtextDictionary.ContainsKey(textToLocalize)) {
            if(englishtextDictionary.TryGetValue(textToLocalize, out result)) {
                return result;
            } else {
                return result;
            }
        } else {
            // Log the bad key so we can find it, and return empty so it doesn't halt any chain of events
            Debug.LogError("Localization key not found: '" + textToLocalize + "'");

            return string.Empty;
        }
    }

    public string LocalizedNameReplace(string textToLocalize, string nameString) {
        // Replaces every "[NAME]" token, so "Hi [NAME]!" with "Chef" becomes "Hi Chef!".
        return LocalizedString(textToLocalize).Replace("[NAME]", nameString);
    }
}
