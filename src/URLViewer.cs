using UnityEngine;

public class URLViewer : MonoBehaviour 
{
	public bool multiPage = false;
	private string eulaPage1;
	private string eulaPage2;
	public string textAssetPath1;
	public string textAssetPath1Google;
	public string textAssetPath1Amazon;
	public string textAssetPath2;
	private GameObject childLock;

	private UIPanel panel;
	private UILabel label;

    public string privacyPolicyAKTFU;
    public string privacyPolicyAmazonRegular;
	
	void OnEnable()
	{
		if(multiPage)
		{
			if(AmazonKids.isAmazon)
			{
				TextAsset textAsset1 = (TextAsset)Resources.Load(textAssetPath1Amazon);
				eulaPage1 = textAsset1.text;
			}
			else
			{
				TextAsset textAsset1 = (TextAsset)Resources.Load(textAssetPath1Google);
				eulaPage1 = textAsset1.text;
			}
			
			TextAsset textAsset2 = (TextAsset)Resources.Load(textAssetPath2);
			eulaPage2 = textAsset2.text;
			
			panel = transform.parent.GetComponent<UIPanel>();
			label = GetComponent<UILabel>();
			label.text = eulaPage1;
			
			transform.parent.GetComponent<UIScrollView>().ResetPosition();
		}

        UILabel textLabel = GetComponent<UILabel>();
        if (AmazonKids.isAmazon)
        {
            if(AmazonKids.isAmazonKids)
            {
                TextAsset aktfuPrivacyPolicyTextAsset = (TextAsset)Resources.Load(privacyPolicyAKTFU);

                if (aktfuPrivacyPolicyTextAsset)
                {
                    textLabel.text = aktfuPrivacyPolicyTextAsset.text;
                    Vector3 pos = transform.localPosition;
                    pos.y = -1800;
                    transform.localPosition = pos;
                }
            }
            else
            {
                TextAsset amazonPrivacyPolicyAsset = (TextAsset)Resources.Load(privacyPolicyAmazonRegular);
                if (amazonPrivacyPolicyAsset)
                {
                    textLabel.text = amazonPrivacyPolicyAsset.text;
                    Vector3 pos = transform.localPosition;
                    pos.y = -1705;
                    transform.localPosition = pos;
                }
            }
        }

        transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }
	
	void Reset()
	{
		panel.clipOffset = Vector2.zero;
		transform.parent.localPosition = Vector3.zero;
	}

	public void GoToPageOne()
	{
		label.text = eulaPage1;
		
		transform.parent.parent.GetComponent<SettingsMenu>().pageBttn2.SetActive(true);
		transform.parent.parent.GetComponent<SettingsMenu>().pageBttn1.SetActive(false);
		
		Reset();

		transform.localPosition = new Vector3(-10, -6384, 0);
		transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}
	
	public void GoToPageTwo()
	{
		label.text = eulaPage2;
		
		transform.parent.parent.GetComponent<SettingsMenu>().pageBttn2.SetActive(false);
		transform.parent.parent.GetComponent<SettingsMenu>().pageBttn1.SetActive(true);
		
		Reset();

		transform.localPosition = new Vector3(-10, -5840, 0);
		transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}
	
	void OnClick()
	{
		UILabel label = GetComponent<UILabel>();
		Vector2 mousePos = Input.mousePosition;
		
		Camera cam = NGUITools.FindCameraForLayer (this.gameObject.layer);
		
		Vector3 mousePosInWorldSpace = cam.ScreenToWorldPoint (mousePos);
		
		int index = GetComponent<UILabel>().GetCharacterIndexAtPosition(mousePosInWorldSpace);
		Debug.Log(index);


		//2864 to 2892
		//97 to 125
		
		if(transform.parent.name == "PrivacyPolicy" && AmazonKids.isAmazonKids == false)
		{
			if((index <= 125 && index >= 97) || (index >= 2864 && index <= 2892) )
			{
				transform.parent.gameObject.SetActive(false);
				ShowChildLock();
			}
		}
	}

	void ShowChildLock()
	{
		childLock = NGUITools.AddChild (transform.parent.parent.gameObject, Resources.Load<GameObject> ("Prefabs/menus/ChildsLock"));					
		childLock.GetComponent<ChildsLock>().callingObj = transform.parent.gameObject;
	}
	
	public void GoToURL(string url)
	{
		#if UNITY_EDITOR
		
		#else
		Application.OpenURL(url);
		#endif
	}
}
