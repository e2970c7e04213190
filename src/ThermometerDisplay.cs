/*
 * Shows a thermometer reading once a meter finishes. Awake subscribes to "MeterDone" and hides the
 * readout, while Update spins spinIcon at 200 degrees per second about negative z. OnMeterDone
 * picks the sprite: the unhealthy one when ThermometerInitState is true, otherwise one chosen by
 * the current pet's name. It then shows the readout and hides the spinner.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThermometerDisplay : CSMonoBehaviour {

	public GameObject spinIcon;
	public UISprite temperatureDisplay;

	private void Awake()
	{
		// Any MeterDone event triggers the reading, because the event data is not checked.
		NotificationCenter.Instance.SubscribeToEvent("MeterDone", this, OnMeterDone);
		temperatureDisplay.gameObject.SetActive(false);
	}

    private void OnMeterDone(Dictionary<string, object> eventData)
    {
        if (PetVetGameManager.ThermometerInitState == true)
        {
            temperatureDisplay.spriteName = "Thermometer_temperature_unhealthy";
        }
        else
        {
            string petName = PetVetGameManager.Instance.currentPet.name;

            // A pet name not listed here keeps whatever sprite the readout already had.
            switch (petName)
            {
                case "Blissa": case "Tiki":
                    temperatureDisplay.spriteName = "Thermometer_temperature_cats";
                    break;
                case "Butch": case "Taffy":
                    temperatureDisplay.spriteName = "Thermometer_temperature_dogs";
                    break;
                case "Herberto":
                    temperatureDisplay.spriteName = "Thermometer_temperature_Herberto";
                    break;
                case "Locksley":
                    temperatureDisplay.spriteName = "Thermometer_temperature_locksley";
                    break;
                case "Strawberry":
                    temperatureDisplay.spriteName = "Thermometer_temperature_Strawbeary";
                    break;
                case "Sunshine":
                    temperatureDisplay.spriteName = "Thermometer_temperature_Sunshine";
                    break;
            }
        }
        

		temperatureDisplay.gameObject.SetActive(true);
		
		spinIcon.SetActive(false);
	}

	void Update()
	{
		spinIcon.transform.Rotate(0f, 0f, Time.deltaTime * -200);
	}
}
