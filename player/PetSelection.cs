// The "petSelection" scene: what it holds, built when it loads. The pet list (PetSelectionListPopulation fills its grid
// with the selection prefabs, its click blocker up until then), the career progress (PetVetProgressInfo's labels and
// title button, which opens the progress popup), the pet mania button (ShowPopupButton with PetVetManiaPopup), the
// treated-pets counter that the pet mania popup hides (TreatmentCounter, FreePlayTitleController's label), and what
// every scene shares.
using System.Collections.Generic;
using UnityEngine;

public static partial class Program
{
    public static void BuildPetSelection()
    {
        var roots = new List<GameObject>();
        GameObject ui = SharedParts(roots);

        var list = Widget<PetSelectionListPopulation>("PetSelection", ui);
        list.scrollView = Widget<UIScrollView>("ScrollView", list.gameObject);
        list.grid = Widget<UIGrid>("Grid", list.scrollView.gameObject);
        list.grid.transform.localPosition = new Vector3(-660f, 350f, 0f);
        list.grid.maxPerLine = 4; list.grid.cellWidth = 440f; list.grid.cellHeight = 400f;
        list.ClickBlocker = Widget<UIWidget>("ClickBlocker", list.gameObject).gameObject;
        list.ClickBlocker.GetComponent<UIWidget>().depth = 50;
        Tappable(list.ClickBlocker, 0f, 0f, 2048f, 1536f);

        var info = Widget<PetVetProgressInfo>("PetVetProgressInfo", ui);
        info.score = Widget<UILabel>("Score", info.gameObject);
        info.score.transform.localPosition = new Vector3(-850f, 650f, 0f);
        info.title = Widget<UILabel>("Title", info.gameObject);
        info.careerTitleButton = Widget<UISprite>("CareerTitleButton", info.gameObject).gameObject;
        Tappable(info.careerTitleButton, -550f, 650f, 400f, 120f);
        info.careerTitleButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(info, "Clicked"));

        var mania = Widget<UISprite>("PetManiaButton", ui).gameObject;
        Tappable(mania, 800f, -600f, 300f, 150f);
        var show = mania.AddComponent<ShowPopupButton>();
        show.showOnClick = true; show.careerType = Constants.eCareer.VET; show.popupName = "PetVetManiaPopup";

        GameObject counter = Obj("TreatmentCounter", ui);
        counter.transform.localPosition = new Vector3(800f, 650f, 0f);
        counter.AddComponent<TreatmentCounter>();
        counter.AddComponent<FreePlayTitleController>().ordersCompletedValue = Widget<UILabel>("TreatedPets", counter);

        Wake(roots);
    }
}
