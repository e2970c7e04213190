using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Steps = PetVetGameManager.GameSteps;

// The exam room (examRoomScene) through the start: the town's pet vet career downloads the pet vet bundles, the pet
// selection's Treat hands Tiki over, and the room is played by typed taps and drags.
public class ExamRoomTests
{
    static PetVetGameManager Manager => PetVetGameManager.Instance;
    static GameObject Find(string name) => GameObject.Find(name);

    // Tiki, whose selection card requests Cap and Star_Glasses, treated.
    static Play ToExamRoom()
    {
        var play = new Play();
        play.Type("wait 9", "tap ClaimButton", "tap CloseButton", "tap PetVet", "wait 3", "tap Tiki(Clone)", "wait 1", "tap TreatButton", "wait 7");
        return play;
    }

    // The diagnosis with the findings given (the random draw's part): the x-ray on its pain point, the thermometer on
    // the head, the stethoscope on the chest, each chart's finish button; the diagnosis chart stays until its next page
    // button turns to the treatments.
    static void Diagnose(Play play, bool xray, bool thermometer, bool stethoscope)
    {
        PetVetGameManager.XrayInitState = true;
        PetVetGameManager.ThermometerInitState = thermometer;
        PetVetGameManager.StethescopeInitState = stethoscope;
        play.Type("tap FinishButton(Clone)", "wait 2", "tap XRay", "wait 2");
        var zone = Object.FindObjectsOfType<XRayOverlapZone>().Single(z => z.isTrackedZone);
        play.Type("drag XRay(Clone) to " + zone.name + " hold 8", "wait 2");
        PetVetGameManager.XrayInitState = xray;
        play.Type("tap FinishButton(Clone)", "wait 3", "tap Thermometer", "wait 2", "drag Thermometer(Clone) to HeadPoint hold 8", "wait 2",
                  "tap FinishButton(Clone)", "wait 3", "tap Stethoscope", "wait 2", "drag Stethoscope(Clone) to ChestPoint hold 8", "wait 3");
        Assert.Equal(Steps.ChartDiagnosis, Manager.currentGameStep.steps);
        Assert.Null(Find("Chart(Clone)/TreatmentPage"));
        play.Type("tap NextPageButton", "wait 2");
    }

    // The pills, tilted out (the stethoscope's finding), then the treatment chart: the grooming comes next.
    static void Pills(Play play) =>
        play.Type("tap FinishButton(Clone)", "wait 3", "tap Pill_1", "wait 2", "drag MedicineBottle to HeadPoint", "wait 2", "tilt 0.8", "wait 4", "tilt 0", "wait 1");

    static void ShampooAndRinse(Play play)
    {
        play.Type("tap FinishButton(Clone)", "wait 3", "tap Shampoo_Blue", "wait 2",
                  "drag Body by 0 250", "drag Body by 250 0", "drag Body by -200 -200", "drag Body by 200 -200", "drag Body by -250 0", "wait 2");
        foreach (string by in new[] { "by -150 0", "by 300 0", "by 0 -300", "by -300 0" }) play.Type("drag ShowerHead " + by + " hold 1");
        play.Type("wait 2");
    }

    static void Groom(Play play, string tool)
    {
        play.Type("tap " + tool + "Selection/" + tool, "wait 2", "drag UI Root/" + tool + " to Body");
        for (int i = 0; i < 16; i++) play.Type("drag UI Root/" + tool + " by " + (i % 2 == 0 ? "150" : "-150") + " 0");
        play.Type("wait 3");
    }

    // The scene's fade begins the session: the handed-over pet lands in the play area, its chart opens with the x-ray
    // glowing, and the chart's finish button moves the timeline on to the x-ray and its tools.
    [Fact]
    public void TheSessionStartsWithThePetAndTheFirstChart()
    {
        using var play = ToExamRoom();
        Assert.Equal("Tiki", Manager.currentPet.petName);
        Assert.NotNull(Find("TikiPetDisplay(Clone)"));
        Assert.Equal("Tiki", Object.FindObjectOfType<Chart>().Name.text);
        Assert.Equal(Steps.ChartFirst, Manager.currentGameStep.steps);
        Assert.NotNull(Find("Chart(Clone)/DiagnosisPage/Xray/FinishButton(Clone)"));

        play.Type("tap FinishButton(Clone)", "wait 2");
        Assert.Null(Object.FindObjectOfType<Chart>());
        Assert.Equal(Steps.XRay, Manager.currentGameStep.steps);
        Assert.True(Find("ToolSelector/XRaySelection/XRay").activeInHierarchy);
        Assert.NotEqual(Color.white, Find("BackgroundPanel").GetComponent<UIWidget>().color);   // the tutorial tints it behind the toolbar
        Assert.Empty(EngineHost.Exceptions);
    }

    // The x-ray held on the pet's pain point fills that zone's meter (7 s for the standard tool); the meter's end
    // finishes the step, and the next chart marks the x-ray's finding.
    [Fact]
    public void ADiagnosisToolHeldOnItsZoneFillsTheMeterAndEndsTheStep()
    {
        using var play = ToExamRoom();
        PetVetGameManager.XrayInitState = true;
        play.Type("tap FinishButton(Clone)", "wait 2", "tap XRay", "wait 2");
        var zone = Object.FindObjectsOfType<XRayOverlapZone>().Single(z => z.isTrackedZone);
        play.Type("drag XRay(Clone) to " + zone.name + " hold 3");
        float fill = Find("MeterGrid/BasicFillMeter(Clone)/Fill").GetComponent<UISprite>().fillAmount;
        Assert.InRange(fill, 0.3f, 0.7f);
        Assert.Equal(Steps.XRay, Manager.currentGameStep.steps);

        play.Type("wait 5");
        Assert.Equal(Steps.ChartXray, Manager.currentGameStep.steps);
        play.Type("wait 2");
        var xray = Object.FindObjectsOfType<ChartItem>().Single(i => i.ChertSection == ChartItem.ChartItemSection.Xray);
        Assert.Equal(ChartItem.ChartItemState.Unhealthy, xray.itemState);
        Assert.Empty(EngineHost.Exceptions);
    }

    // Without the magical tools pack the premium x-ray stays locked: its tap opens the coin unlock popup, and no tool
    // comes out.
    [Fact]
    public void APremiumToolStaysLockedWithoutItsPack()
    {
        using var play = ToExamRoom();
        play.Type("tap FinishButton(Clone)", "wait 2", "tap XRayMagic", "wait 1");
        Assert.True(Find("PopupsHandler/UnlockItemPopup").activeSelf);
        Assert.Null(Find("XRayMagic(Clone)"));
        Assert.Equal(Steps.XRay, Manager.currentGameStep.steps);
        Assert.Empty(EngineHost.Exceptions);
    }

    // A treatment prop behind the magical tools pack keeps its lock: its badge opens the store on the pack, the badge
    // stays and no ice bag comes out.
    [Fact]
    public void ALockedTreatmentPropsBadgeOpensTheStore()
    {
        using var play = ToExamRoom();
        Diagnose(play, false, true, false);
        play.Type("tap FinishButton(Clone)", "wait 3", "tap Ice_Star/IAPLock", "wait 1");
        Assert.Equal("PopupStore", IAPManager.Instance.tag);
        Assert.Equal("Magical Tools Bundle", Find("PetVetFront/Featured/StoreItem(Clone)/Name").GetComponent<UILabel>().text);
        Assert.True(Find("Ice_Star/IAPLock").activeSelf);
        Assert.Equal(Steps.Ice, Manager.currentGameStep.steps);
        Assert.Null(Find("IceBag(Clone)"));
        Assert.Empty(EngineHost.Exceptions);
    }

    // The x-ray's pain point brings the bandage: a bandage picked, its area rubbed three times; with no other finding
    // the treatment chart follows.
    [Fact]
    public void TheBandageIsRubbedOnThePainPointThreeTimes()
    {
        using var play = ToExamRoom();
        Diagnose(play, true, false, false);
        play.Type("tap FinishButton(Clone)", "wait 3", "tap blue", "wait 2");
        Assert.Equal(Steps.Bandage, Manager.currentGameStep.steps);
        BandageArea area = Manager.petDisplayObject.bandageAreas.Single(a => a.painPoint == Manager.currentPainPoint);
        play.Type("drag " + area.name + " by 250 0", "drag " + area.name + " by -250 0");
        Assert.Equal(2, area.currStep);
        play.Type("drag " + area.name + " by 250 0", "wait 2");
        Assert.Equal(Steps.ChartTreatment, Manager.currentGameStep.steps);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The thermometer's finding brings the ice: an ice bag picked, dragged onto the head and held until its meter fills.
    [Fact]
    public void TheIceBagIsHeldOnTheHeadUntilItsMeterFills()
    {
        using var play = ToExamRoom();
        Diagnose(play, false, true, false);
        play.Type("tap FinishButton(Clone)", "wait 3", "tap Ice_Blue", "wait 2", "drag IceBag(Clone) to HeadPoint hold 3");
        Assert.Equal(Steps.Ice, Manager.currentGameStep.steps);
        play.Type("wait 6");
        Assert.Equal(Steps.ChartTreatment, Manager.currentGameStep.steps);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The stethoscope's finding brings the pills: the bottle dragged over the pet waits above its head until the device
    // tilts, then the pills pour and the step ends.
    [Fact]
    public void ThePillsPourWhenTheDeviceTilts()
    {
        using var play = ToExamRoom();
        Diagnose(play, false, false, true);
        play.Type("tap FinishButton(Clone)", "wait 3", "tap Pill_1", "wait 2", "drag MedicineBottle to HeadPoint", "wait 3");
        Assert.Equal(Steps.VitaminPills, Manager.currentGameStep.steps);
        play.Type("tilt 0.8", "wait 4", "tilt 0");
        Assert.Equal(Steps.ChartTreatment, Manager.currentGameStep.steps);
        Assert.Empty(EngineHost.Exceptions);
    }

    // Grooming: the shampoo lathers where the body is pressed and dragged until its bubbles cover the pet, and the
    // shower's water rinses them until none are left.
    [Fact]
    public void TheShampooLathersThePetAndTheShowerRinsesIt()
    {
        using var play = ToExamRoom();
        Diagnose(play, false, false, true);
        Pills(play);
        play.Type("tap FinishButton(Clone)", "wait 3", "tap Shampoo_Blue", "wait 2", "drag Body by 0 250", "drag Body by 250 0");
        Assert.Equal(Steps.Shampoo, Manager.currentGameStep.steps);
        Assert.InRange(Object.FindObjectsOfType<BubbleScript>().Length, 10, 29);
        play.Type("drag Body by -200 -200", "drag Body by 200 -200", "drag Body by -250 0", "wait 2");
        Assert.Equal(Steps.Rinse, Manager.currentGameStep.steps);
        Assert.Equal(30, Object.FindObjectsOfType<BubbleScript>().Length);
        foreach (string by in new[] { "by -150 0", "by 300 0", "by 0 -300", "by -300 0" }) play.Type("drag ShowerHead " + by + " hold 1");
        play.Type("wait 2");
        Assert.Empty(Object.FindObjectsOfType<BubbleScript>());
        Assert.Equal(Steps.Dry, Manager.currentGameStep.steps);
        Assert.Empty(EngineHost.Exceptions);
    }

    // A whole exam: the dryer and then a brush, each dragged over the pet until its time is filled; the pet stroked, and
    // Next shows the requests. Then the dress-up: a prop tapped, one dragged onto the pet, one dropped low (undone) and
    // one taken back with Undo; Done checks the requests, the photo is saved, and the pet is completed; Finished goes
    // back to the pet selection.
    [Fact]
    public void TheDryerBrushAndPettingThenTheDressUpWithBothRequestsCompleteThePet()
    {
        using var play = ToExamRoom();
        Diagnose(play, false, false, true);
        Pills(play);
        ShampooAndRinse(play);
        Groom(play, "Dryer");
        Assert.Equal(Steps.Brush, Manager.currentGameStep.steps);
        Groom(play, "Brush");
        Assert.Equal(Steps.Petting, Manager.currentGameStep.steps);
        play.Type("wait 2", "drag Head to Chest", "wait 2");
        Assert.True(Manager.PetPetted);
        play.Type("tap NextButton", "wait 3");
        Assert.Equal(Steps.Popup, Manager.currentGameStep.steps);
        play.Type("tap OkButton", "wait 3");
        Assert.Equal(Steps.Dressup, Manager.currentGameStep.steps);
        var display = Object.FindObjectOfType<PropSelectionDisplay>();
        play.Type("tap petVetDecorationTemplate(Clone)", "wait 2", "tap Glasses/Tab", "wait 1", "drag petVetDecorationTemplate(Clone) to Head",
                  "tap Hat/Tab", "wait 1", "tap petVetDecorationTemplate(Clone)", "wait 2");
        Assert.Equal(3, display.decorations.Count);
        play.Type("drag DecorPanel/petVetDecorationTemplateChild(Clone) by 0 -900", "wait 1");
        Assert.Equal(2, display.decorations.Count);
        play.Type("tap petVetDecorationTemplate(Clone)", "wait 2", "tap UndoButton", "wait 1");
        Assert.Equal(new[] { "Cap", "Star_Glasses" }, display.decorations.Select(d => d.GetComponent<PropPlacement>().petProp.FileName));

        play.Type("tap DoneButton", "wait 12");
        Assert.True(Manager.CheckRequirementsMet());
        Assert.NotNull(Find("PetVetCompletionPopup(Clone)"));
        Assert.Equal(1, PlayerPrefs.GetInt("PVScreenshotNumber"));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Pet Screenshot1")));
        Assert.Matches("\"progressionScore\":\\[[^\\]]*\"1-True\"", File.ReadAllText(Path.Combine(Application.persistentDataPath, "petVetSaveData.json")));
        Assert.Contains("Pet Screenshot1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "GalleryData.json")));
        play.Type("tap FinishedButton", "wait 3");
        Assert.Equal(SceneNames.PetSelection, EngineHost.ActiveScene);
        Assert.Empty(EngineHost.Exceptions);
    }

    // A pet mania task's Glam goes straight to the requests and the dress-up; with both requests placed the photo goes
    // to the gallery unasked, balloons fly, and the task is saved as done and counts as a treated pet.
    [Fact]
    public void APetManiaGlamTaskEndsWithBalloons()
    {
        using var play = new Play();
        play.Type("wait 9", "tap ClaimButton", "tap CloseButton", "tap PetVet", "wait 3", "tap Tiki(Clone)", "wait 1", "tap TreatButton");
        SceneDataTransfer.Instance.taskId = 0;
        SceneDataTransfer.Instance.customStep = Steps.Popup;
        play.Type("wait 7", "tap OkButton", "wait 3", "tap petVetDecorationTemplate(Clone)", "wait 2", "tap Glasses/Tab", "wait 1",
                  "tap petVetDecorationTemplate(Clone)", "wait 2", "tap DoneButton", "wait 14");
        Assert.True(Manager.isPetManiaTask);
        Assert.NotEmpty(Object.FindObjectsOfType<Balloon>());
        Assert.True(Find("PetVetCompletionPopup(Clone)/ShotSavedPopup").activeSelf);
        Assert.Matches("\"taskId\":0,[^}]*\"completed\":true", File.ReadAllText(Path.Combine(Application.persistentDataPath, "petManiaTasks.json")));
        Assert.Equal(1, PetManiaTasksController.GetTreatedPets());
        Assert.Empty(EngineHost.Exceptions);
    }
}
