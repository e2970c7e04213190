using UnityEngine;

public class AndroidLocalizationPlugin {

    /// <summary>
    /// Android only. An input like pt_BR comes back as pt-BR.
    /// </summary>
    public static string LocalizationCode() {
        AndroidJavaObject pluginClass = new AndroidJavaObject("com.welsatra.mhmm.CS_AndroidLocalization");
        string locale = pluginClass.Call<string>("LocalizationCode");
        locale = locale.Replace("_", "-");//temporarily fix for android locale codes issue for portuguese features plus french
        return locale;
    }
}
