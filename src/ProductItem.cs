/// <summary>
/// Mutable record for one catalog product: the id that keys the dictionary, file and icon names, a
/// display name, a category, and the IAP identifier that GetOwnedRandomItem checks for ownership.
/// Each property is a plain get/set over its field and stays null until assigned.
/// </summary>
public class ProductItem
{
	private string id;
	private string category;
	private string fileName;
	private string iconName;
	private string displayName;
	private string iap;

	public string Id {
		get { return id; }
		set { id = value; }
	}


	public string Category {
		get { return category; }
		set { category = value; }
	}


	public string FileName {
		get { return fileName;  }
		set { fileName = value; }
	}


	public string IconName{
		get { return iconName; }
		set { iconName = value; }
	}

	public string DisplayName {
		get { return displayName; }
		set { displayName = value; }
	}


	public string Iap {
		get { return iap; }
		set { iap = value; }
	}
}
