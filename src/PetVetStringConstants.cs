/// <summary>
/// Holds popup names as static strings shared across the pet-vet screens.
/// </summary>
public class PetVetStringConstants {
	public  static string CompletionPopup = "PetVetCompletionPopup";
	public  static string TaskPopup = "PetVetTaskPopup";
	public static string GroomAndGlamPopup ="GroomAndGlamPopup";
}
