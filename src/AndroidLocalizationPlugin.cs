using UnityEngine;

public class AndroidLocalizationPlugin {

    public static string LocalizationCode() {
        AndroidJavaObject pluginClass = new AndroidJavaObject("com.welsatra.mhmm.CS_AndroidLocalization");
        string locale = pluginClass.Call<string>("LocalizationCode");
        string newLocale = locale.Replace("_", "-");
        locale = newLocale;//temporarily fix for android locale codes issue for portuguese features plus french
        return locale;
    }
}
