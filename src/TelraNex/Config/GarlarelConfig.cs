using System.Collections.Generic;


namespace TelraNex.Config
{
	/// <summary>
	/// Process-wide static settings; the lists and the map are mutable, so a change made anywhere
	/// is seen everywhere.
	/// </summary>
	public class GarlarelConfig
	{
		/// <summary>
		/// The external data URL. used for importing data exported from another app using Unibills catalog editor.
		/// </summary>
		public static string externalDataUrl = string.Empty;

		/// <summary>
		/// The available payment managers..
		/// </summary>
		public static List<string> availableManagers = new  List<string>() {
			"UnibillManager"
		};
		
		/// <summary>
		/// Starts empty.
		/// </summary>
		public static List<string> externalDataImportKeys= new List<string>();

		/// <summary>
		/// Starts empty.
		/// </summary>
		public static Dictionary<string, GeneralInventoryCategory> ProductCategoryMap = new Dictionary<string, GeneralInventoryCategory>();

		/// <summary>
		/// this is the identifier for products exclusive to this app. The rest are from the same publisher
		/// </summary>
		public static string ProductFilterString = "com.lanvenia.";
	}
}
