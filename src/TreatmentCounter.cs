using UnityEngine;

/// <summary>
/// The exam room's treatment counter. PetVetManiaPopup finds it with FindObjectOfType and hides
/// its object while the free-play list is open; nothing else is asked of it.
/// </summary>
public class TreatmentCounter : MonoBehaviour
{
}
