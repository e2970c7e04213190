using System.Linq;
using UnityEngine;
using Xunit;

// The exam room (examRoomScene) through the start: the town's pet vet career downloads the pet vet bundles, then the
// pet and its requests are handed over as the pet selection's Treat hands them, and the room is played by typed taps.
public class ExamRoomTests
{
    static Play ToExamRoom(string pet = "Tiki")
    {
        var play = new Play();
        play.Type("wait 9", "tap ClaimButton", "tap CloseButton", "tap PetVet", "wait 3");
        SceneDataTransfer hand = SceneDataTransfer.Instance;
        hand.petData = PetDataCatalog.Instance.petData.Find(p => p.petName == pet);
        var reqs = PetPropCatalog.GetRandomDecoration();
        hand.req1 = reqs[0];
        hand.req2 = reqs[1];
        BufferSceneController.Instance().LoadSceneWithBuffer(SceneNames.PetExamRoom);
        play.Type("wait 6");
        return play;
    }

    static PetVetGameManager Manager => PetVetGameManager.Instance;
    static GameObject Find(string name) => GameObject.Find(name);

    // The scene's fade begins the session: the handed-over pet lands in the play area, its chart opens with the x-ray
    // glowing, and the chart's finish button moves the timeline on to the x-ray and its tools.
    [Fact]
    public void TheSessionStartsWithThePetAndTheFirstChart()
    {
        using var play = ToExamRoom();
        Assert.Equal("Tiki", Manager.currentPet.petName);
        Assert.NotNull(Find("TikiPetDisplay(Clone)"));
        var chart = Object.FindObjectOfType<Chart>();
        Assert.Equal("Tiki", chart.Name.text);
        Assert.Equal(PetVetGameManager.GameSteps.ChartFirst, Manager.currentGameStep.steps);
        Assert.NotNull(Find("Chart(Clone)/DiagnosisPage/Xray/FinishButton(Clone)"));

        play.Type("tap FinishButton(Clone)", "wait 2");
        Assert.Null(Object.FindObjectOfType<Chart>());
        Assert.Equal(PetVetGameManager.GameSteps.XRay, Manager.currentGameStep.steps);
        Assert.True(Find("ToolSelector/XRaySelection/XRay").activeInHierarchy);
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
        Assert.Equal(PetVetGameManager.GameSteps.XRay, Manager.currentGameStep.steps);

        play.Type("wait 5");
        Assert.Equal(PetVetGameManager.GameSteps.ChartXray, Manager.currentGameStep.steps);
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
        Assert.Equal(PetVetGameManager.GameSteps.XRay, Manager.currentGameStep.steps);
        Assert.Empty(EngineHost.Exceptions);
    }
}
