using UnityEngine;

/// <summary>
/// One ingredient icon of a recipe: how many are still needed and, once used, whether it was the
/// right one.
/// </summary>
public class IngredientItem : MonoBehaviour
{
	const string PreviewIconDir = "Textures/PastryChef/PreviewIcons/";

	public UITexture icon;
	public UILabel countLabel;
	public GameObject correctMark;
	public GameObject wrongMark;

	/// <summary>
	/// The texture comes from the asset bundles, else from Resources.
	/// </summary>
	public void InitFromFileName(string path, int count)
	{
		Texture texture = (Texture)AssetManager.Instance.GetAssetFromBundle(path);
		if (texture == null)
			texture = Resources.Load<Texture>(path);
		icon.mainTexture = texture;

		correctMark.SetActive(false);
		wrongMark.SetActive(false);
		UpdateCount(count);
	}

	/// <summary>
	/// Base items ("flour") and ingredient ids use their preview icon.
	/// </summary>
	public void Init(string itemId, int count)
	{
		InitFromFileName(PreviewIconDir + itemId, count);
	}

	/// <summary>
	/// The count shows only while some are still needed.
	/// </summary>
	public void UpdateCount(int count)
	{
		countLabel.text = "x" + count;
		countLabel.gameObject.SetActive(count > 0);
	}

	public void SetState(bool correct)
	{
		correctMark.SetActive(correct);
		wrongMark.SetActive(!correct);
	}
}
