using UnityEngine;
using SmartLocalization;

/// <summary>
/// Switches the game's texts between its languages: 0 English, 1 Portuguese.
/// </summary>
public class RubikSmartLocalization : MonoBehaviour {
    private static string[] languageCodes = new string[] { "en", "pt" };

    public void ChangeLanguage(int languageId) {
        if (languageId < 0 || languageId >= languageCodes.GetLength(0)) {
            languageId = 0;
        }
        LanguageManager.Instance.ChangeLanguage(languageCodes[languageId]);
    }
}
