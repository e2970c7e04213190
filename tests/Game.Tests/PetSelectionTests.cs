using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The pet vet career's pet selection (petSelection) through the start: the list and the hand-over to the exam room,
// pets bought with coins, pet mania behind its two stars, and the career progress.
public class PetSelectionTests
{
    // A fresh launch; the day's reward claimed (10 coins), `stars` pets completed, then the pet vet career's tap.
    static Play ToPetSelection(int stars = 0)
    {
        SceneDataTransfer.Instance.Destroy();
        var play = new Play();
        play.Type("wait 9", "tap ClaimButton", "tap CloseButton");
        foreach (PetData pet in PetDataCatalog.Instance.petData.Take(stars)) PetVetUserData.Instance.MarkPetComplete(pet);
        play.Type("tap PetVet", "wait 3");
        Assert.Equal(SceneNames.PetSelection, EngineHost.ActiveScene);
        return play;
    }

    static GameObject Find(string name) => GameObject.Find(name);
    static string Saved(string file) => File.ReadAllText(Path.Combine(Application.persistentDataPath, file));

    // The list holds every pet, non-premium first and Tiki first; a tapped pet's popup holds its two requests, and
    // Treat hands the pet and its requests to the exam room through the loading scene.
    [Fact]
    public void TheListThenAPetHandedOverToTheExamRoom()
    {
        using var play = ToPetSelection();
        Assert.Equal(new[] { "Tiki", "Blissa", "Butch", "Herberto", "Taffy", "Locksley", "Strawberry", "Sunshine" },
            Find("PetSelection/ScrollView/Grid").transform.Cast<Transform>().Select(t => t.GetComponent<PetControllerSelectionScreen>().nameText));
        play.Type("tap Tiki(Clone)", "wait 1");
        var popup = Object.FindObjectOfType<PetVetTaskPopup>();
        Assert.Equal(("Cap", "Star_Glasses"), (popup.req1.FileName, popup.req2.FileName));

        play.Type("tap TreatButton");
        SceneDataTransfer hand = SceneDataTransfer.Instance;
        Assert.Equal(("Tiki", popup.req1, popup.req2, -1), (hand.petData.petName, hand.req1, hand.req2, hand.taskId));
        play.Type("wait 3");
        Assert.Equal(new[] { SceneNames.PetSelection, "loading", SceneNames.PetExamRoom }, EngineHost.SceneLoads.Skip(2));
        Assert.Equal("Tiki", PetVetGameManager.Instance.currentPet.petName);
        Assert.Empty(EngineHost.Exceptions);
    }

    // A coin pet dearer than the wallet shows the no-coins dialog and costs nothing; one the day's reward pays for is
    // bought: the coins go, the pet is unlocked for good, and its next tap opens its task popup. A locked pet without
    // a coin cost opens the store.
    [Fact]
    public void ACoinPetIsBoughtWithEnoughCoinsAndRefusedWithoutAndAPackPetOpensTheStore()
    {
        using var play = ToPetSelection();
        play.Type("tap Strawberry(Clone)");
        Assert.True(Find("NoCoinsDialog").activeSelf);
        Assert.Contains("\"currency\":10", Saved("userRewardData.json"));

        play.Type("tap Sunshine(Clone)");
        Assert.Contains("\"currency\":0", Saved("userRewardData.json"));
        Assert.Contains("{\"itemName\":\"Pet_Sunshine_6\",\"duration\":-1", Saved("userRewardData.json"));
        Assert.False(Find("Sunshine(Clone)").transform.Find("CoinCost").gameObject.activeSelf);
        Assert.Null(Object.FindObjectOfType<PetVetTaskPopup>());
        play.Type("tap Sunshine(Clone)");
        Assert.NotNull(Object.FindObjectOfType<PetVetTaskPopup>());

        Assert.NotEqual("PopupStore", IAPManager.Instance.tag);
        play.Type("tap Locksley(Clone)", "wait 1");
        Assert.Equal("PopupStore", IAPManager.Instance.tag);
        Assert.Empty(EngineHost.Exceptions);
    }

    // Pet mania says it needs two stars; with them it lists the saved tasks (premium pets locked), a task's Groom goes
    // to the exam room at its step (its completion there: ExamRoomTests.APetManiaGlamTaskEndsWithBalloons).
    [Fact]
    public void PetManiaNeedsTwoStarsThenATasksGroomGoesToTheExamRoomAtItsStep()
    {
        using var play = ToPetSelection();
        play.Type("tap PetManiaButton", "wait 1");
        Assert.True(Find("AlertDialog").activeSelf);
        Assert.Null(Object.FindObjectOfType<PetVetManiaPopup>());

        foreach (PetData pet in PetDataCatalog.Instance.petData.Take(2)) PetVetUserData.Instance.MarkPetComplete(pet);
        play.Type("tap PetManiaButton", "wait 1");
        var tasks = Object.FindObjectsOfType<PetManiaTask>();
        Assert.Equal(8, tasks.Length);
        Assert.Equal(3, tasks.Count(t => t.locks.activeSelf));
        Assert.Null(Find("TreatmentCounter"));
        Assert.Contains("\"taskId\":0,\"petName\":\"Tiki\"", Saved("petManiaTasks.json"));

        play.Type("tap PetVetManiaTask(Clone)", "wait 1", "tap GroomButton");
        Assert.Equal((0, PetVetGameManager.GameSteps.ChartTreatment), (SceneDataTransfer.Instance.taskId, SceneDataTransfer.Instance.customStep));
        play.Type("wait 3");
        Assert.True(PetVetGameManager.Instance.isPetManiaTask);
        Assert.Empty(EngineHost.Exceptions);
    }

    // A premium pet's task is locked behind its pack (not bought): its lock's tap opens the store on the pet vet tab.
    [Fact]
    public void ALockedPetManiaTaskOpensTheStore()
    {
        using var play = ToPetSelection(stars: 2);
        play.Type("wait 2", "tap PetVetCareerProgressPopUp(Clone)/CloseButton", "wait 1", "tap PetManiaButton", "wait 1", "tap PetVetManiaTask(Clone)/Lock", "wait 1");
        Assert.Equal("PopupStore", IAPManager.Instance.tag);
        Assert.Equal("Tab_PetVet_On", Find("PetVetTab").GetComponent<UISprite>().spriteName);
        Assert.Empty(EngineHost.Exceptions);
    }

    // Two completed pets are two stars: the changed count opens the progress popup with its fanfare (and is saved), the
    // graph marks the second step; the title button opens it again without the fanfare.
    [Fact]
    public void TheProgressPopupShowsTheStarsAndOpensFromTheTitle()
    {
        using var play = ToPetSelection(stars: 2);
        play.Type("wait 2");
        Assert.Equal("2 / 8", Find("PetVetProgressInfo/Score").GetComponent<UILabel>().text);
        Assert.Contains("\"lastScore\":2", Saved("petVetSaveData.json"));
        Assert.True(Find("PetVetCareerProgressPopUp(Clone)/Fanfare").activeSelf);
        var steps = Object.FindObjectsOfType<CareerGraphStep>();
        Assert.Equal(8, steps.Length);
        Assert.Equal("2", steps.Single(s => s.arrowMarker.activeSelf).countLabel.text);

        play.Type("tap PetVetCareerProgressPopUp(Clone)/CloseButton", "wait 1", "tap CareerTitleButton", "wait 2");
        Assert.False(Find("PetVetCareerProgressPopUp(Clone)").GetComponent<PetVetCareerProgressPopup>().showFanfare);
        Assert.False(Find("PetVetCareerProgressPopUp(Clone)").transform.Find("Fanfare").gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }
}
