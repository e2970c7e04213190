/*
 * Replaces a UILabel's text with its localized string, taking the key either from the label's own
 * starting text or from StringKey, and repeats the lookup at the end of the first frame.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;

public class LocalizedLabel : MonoBehaviour {
    public string StringKey;

    public bool enteredTextIsKey = false;

    UILabel uiLabel;
    string enteredKey;

    void Awake() {
        uiLabel = GetComponent<UILabel>();
        if(uiLabel != null) {
            // The original text is captured before it is overwritten, so the delayed pass still
            // looks up the key and not the translation.
            enteredKey = uiLabel.text;
            uiLabel.text = GetLocalizedString(enteredTextIsKey ? enteredKey : StringKey);
        }

        // Do a delayed call, to resolve any localization which uses string replacement.
        StartCoroutine("DelayedLocalize");
    }

    public string GetLocalizedString(string StringKey) {
        return LocalizationController.Instance().LocalizedString(StringKey);
    }

    IEnumerator DelayedLocalize() {
        yield return new WaitForEndOfFrame();
        if(uiLabel != null) {
            uiLabel.text = GetLocalizedString(enteredTextIsKey ? enteredKey : StringKey);
        }
    }
}
