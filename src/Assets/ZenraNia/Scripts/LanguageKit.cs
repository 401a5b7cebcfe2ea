/*
 * Tracks the current UI language as an index into the supported list and saves it in PlayerPrefs
 * as the enum name under "LanguagePreference". Awake restores the saved name and falls back to
 * detecting the device language only when nothing has been saved. ToggleLanguage steps to the next
 * entry, saves it and notifies subscribers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenraNia
{
    public class LanguageKit : MonoBehaviour
    {
        [SerializeField]
        SupportedLanguage[] supportedLanguages = new SupportedLanguage[] { SupportedLanguage.English, SupportedLanguage.Spanish, SupportedLanguage.Portuguese };

        public bool debugLanguageKit = false;

        /// <summary>
        /// Defaults to 0, so the first entry is used whenever no saved or detected language
        /// matches.
        /// </summary>
        int languageNum;
        SupportedLanguage actualLanguage;
        

        public System.Action<SupportedLanguage> onLanguagePreferenceChanged;
        
        public void ToggleLanguage()
        {
            // With three languages, index 2 advances to 3 and wraps back to 0.
            languageNum += 1;

            if (languageNum >= supportedLanguages.Length)
            {
                languageNum = 0;
            }

            actualLanguage = supportedLanguages[languageNum];
            PlayerPrefs.SetString("LanguagePreference", actualLanguage.ToString());

            // The debug listing is built only when at least one subscriber exists.
            if (onLanguagePreferenceChanged != null)
            {
                onLanguagePreferenceChanged(actualLanguage);

                if (debugLanguageKit)
                {
                    string debugMessage = "<color=green>Language Preference Event: Now is " + supportedLanguages[languageNum].ToString() + "</color>\n";
                    debugMessage += "List of Delegates Listening:\n";
                    for (int i = 0; i < onLanguagePreferenceChanged.GetInvocationList().Length; i++)
                    {
                        debugMessage += " ---> " + onLanguagePreferenceChanged.GetInvocationList()[i].Target.ToString() + "\n";
                    }
                    debugMessage += "End of Delegates List";

                    Debug.Log(debugMessage);
                }
            }
        }

        /// <summary>
        /// Reads the language through the index; actualLanguage always holds the same entry.
        /// </summary>
        public SupportedLanguage GetLanguage() {
            return supportedLanguages[languageNum];

        }

        void DetectDeviceLanguage()
        {
            SupportedLanguage deviceLanguage = SupportedLanguage.English;

            // Catalan and Basque also map to Spanish; every other system language falls back to
            // English.
            if (Application.systemLanguage == SystemLanguage.Spanish || Application.systemLanguage == SystemLanguage.Catalan || Application.systemLanguage == SystemLanguage.Basque)
                deviceLanguage = SupportedLanguage.Spanish;
            else if (Application.systemLanguage == SystemLanguage.Portuguese)
                deviceLanguage = SupportedLanguage.Portuguese;

            // If the detected language is not in the list, the index stays unchanged and nothing
            // is saved.
            for (int i = 0; i < supportedLanguages.Length; i++) {

                if (supportedLanguages[i] == deviceLanguage)
                {
                    languageNum = i;
                    actualLanguage = supportedLanguages[i];
                    PlayerPrefs.SetString("LanguagePreference", actualLanguage.ToString());
                    break;
                }
            }
        }

        void Awake()
        {
            string prefsLanguage = PlayerPrefs.GetString("LanguagePreference");

            for (int i = 0; i < supportedLanguages.Length; i++)
            {
                if (supportedLanguages[i].ToString() == prefsLanguage)
                {
                    languageNum = i;
                    actualLanguage = supportedLanguages[i];
                    break;
                }
            }

            // A saved name that matches no entry is not empty, so detection is skipped and the
            // index stays at 0.
            if (prefsLanguage == string.Empty)
            {
                DetectDeviceLanguage();
            }
        }
    }
}
