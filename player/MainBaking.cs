// The "main_baking" scene: what it holds, built when it loads. GameTest loads the career page menu
// (Resources/Prefabs/menus/PastryChef_CareerPagev2, which loads its task lists, cards and popups) and plays the
// career music; the popups it opens find PopupMenuPanel, PopupClickBlocker and PopupUIPanel by tag.
using System.Collections.Generic;
using UnityEngine;

public static partial class Program
{
    public static void BuildMainBaking()
    {
        var roots = new List<GameObject>();
        Root(roots, "SoundManager").AddComponent<SoundManager>();
        GameObject ui = SharedParts(roots);
        GameObject popupUI = Obj("PopupUIPanel", ui);
        popupUI.tag = "PopupUIPanel";
        popupUI.AddComponent<UIPanel>().depth = 20;
        Root(roots, "GameTest").AddComponent<GameTest>();
        Wake(roots);
    }
}
