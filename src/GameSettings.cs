/*
 * Holds audio, vibration, dictionary-language and rate-prompt settings in a lazily created
 * singleton that loads from PlayerPrefs on first access and writes back in Save. The chosen
 * language is mapped to an index into parallel StaticVariables arrays for the dictionary database,
 * the translation database and the tutorial length.
 */
using System;
using UnityEngine;

public class GameSettings {

    private const string MUSIC_ENABLE_KEY = "MUSIC_ENABLE_KEY";
    private const string MUSIC_VOLUME_KEY = "MUSIC_VOLUME_KEY";
    private const string SFX_ENABLE_KEY = "SFX_ENABLE_KEY";
    private const string SFX_VOLUME_KEY = "SFX_VOLUME_KEY";
    private const string VIBRATION_ENABLE_KEY = "VIBRATION_ENABLE_KEY";
    private const string DICTIONARY_LANGUAGE = "DICTIONARY_LANGUAGE";
    private const string LAST_ASK_RATE_LEVEL = "LAST_ASK_RATE_LEVEL";
    private const string ASK_RATE = "ASK_RATE";
    public enum AskRate { ASK, NEVER, LATER };

    public bool musicEnable = true;
    public float musicVolume = 0.5f;
    public bool sfxEnable = true;
    public float sfxVolume = 1.0f;
    public bool vibrEnable = true;

    /// <summary>
    /// Defaults to Russian on a Russian system and to English otherwise; Load replaces it with a
    /// saved value when that value is not empty.
    /// </summary>
    public string curDictionaryLanguage =
        (Application.systemLanguage == SystemLanguage.Russian) ? "Russian" : "English";
    public int lastAskRateLevel;
    public AskRate askRate;

    private static GameSettings instance;

    /// <summary>
    /// Private so that getInstance is the only way to get the object; the constructor registers
    /// itself as the instance before loading.
    /// </summary>
    private GameSettings() {
        instance = this;
        Load();
    }

    public static GameSettings getInstance() {
        if (instance == null) {
            new GameSettings();
        }
        return instance;
    }


    public void Load() {
        musicEnable = PlayerPrefs.GetInt(MUSIC_ENABLE_KEY, 1) == 1;
        musicVolume = PlayerPrefs.GetFloat(MUSIC_VOLUME_KEY, 0.5f);
        sfxEnable = PlayerPrefs.GetInt(SFX_ENABLE_KEY, 1) == 1;
        sfxVolume = PlayerPrefs.GetFloat(SFX_VOLUME_KEY, 1.0f);
        vibrEnable = PlayerPrefs.GetInt(VIBRATION_ENABLE_KEY, 1) == 1;
        if (PlayerPrefs.GetString(DICTIONARY_LANGUAGE) != string.Empty) {
            curDictionaryLanguage = PlayerPrefs.GetString(DICTIONARY_LANGUAGE);
        }
        // Stored as the enum's int value; the default 0 is ASK.
        askRate = (AskRate)PlayerPrefs.GetInt(ASK_RATE, 0);
        lastAskRateLevel = PlayerPrefs.GetInt(LAST_ASK_RATE_LEVEL, 0);
    }

    public string getDictionaryDb() {
        int langNum = languageNum();
        if (langNum == -1) {
            return null;
        }
        return StaticVariables.dbName[langNum];
    }

    public string getTranslationDb() {
        int langNum = languageNum();
        if (langNum == -1) {
            return null;
        }
        return StaticVariables.translationDbName[langNum];
    }

    public string getMainLanguage() {
        return Localization.getInstance().Strings[curDictionaryLanguage];
    }

    /// <summary>
    /// Returns the localized name of the first dictionary language other than the current one, or
    /// an empty string if there is none.
    /// </summary>
    public string getTranslationLanguage() {
        foreach (var lang in StaticVariables.dictionaryLanguages) {
            if (!lang.Equals(curDictionaryLanguage)) {
                return Localization.getInstance().Strings[lang];
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Index of the current language in dictionaryLanguages, or -1 when it is absent, which the
    /// getters turn into null or a tutorial length of 1.
    /// </summary>
    private int languageNum() {
        for (int i = 0; i < StaticVariables.dictionaryLanguages.Length; i++) {
            if (StaticVariables.dictionaryLanguages[i].Equals(curDictionaryLanguage)) {
                return i;
            }
        }
        return -1;
    }

    public int getTutorialLength() {
        int langNum = languageNum();
        if (langNum == -1) {
            return 1;
        }
        return StaticVariables.tutorialLengths[langNum];
    }

    /// <summary>
    /// Writes every field and then flushes PlayerPrefs so the values persist.
    /// </summary>
    public void Save() {
        PlayerPrefs.SetInt(MUSIC_ENABLE_KEY, (musicEnable) ? 1 : 0);
        PlayerPrefs.SetFloat(MUSIC_VOLUME_KEY, musicVolume);
        PlayerPrefs.SetInt(SFX_ENABLE_KEY, (sfxEnable) ? 1 : 0);
        PlayerPrefs.SetFloat(SFX_VOLUME_KEY, sfxVolume);
        PlayerPrefs.SetInt(VIBRATION_ENABLE_KEY, (vibrEnable) ? 1 : 0);
        PlayerPrefs.SetString(DICTIONARY_LANGUAGE, curDictionaryLanguage);
        PlayerPrefs.SetInt(LAST_ASK_RATE_LEVEL, lastAskRateLevel);
        PlayerPrefs.SetInt(ASK_RATE, (int)askRate);
        PlayerPrefs.Save();
    }
}
