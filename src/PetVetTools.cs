using UnityEngine;
using static Constants;

/// <summary>
/// Pet vet tools.
/// </summary>
public enum PetVetTools
{
	/// <summary>
	/// ToString of these names, plus "_Fantasy" for fantasy pets, forms the tool-name keys.
	/// </summary>
	XRay,
	Stethoscope,
	Thermometer,
	Bubble,
	ShowerHead,
	Towel,
	Dryer,
	Brush
}
