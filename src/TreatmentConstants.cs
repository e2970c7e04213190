/// <summary>
/// Base treatment times for standard and premium items, held as read-only statics.
/// </summary>
public static class TreatmentConstants {
	public static readonly float standardItemBaseTime = 7f;
	public static readonly float premiumItemBaseTime = 3f;
}
