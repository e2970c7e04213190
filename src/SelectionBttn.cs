/*
 * Makes buttons act as a single selection: choosing one deselects the previous one and writes its
 * child Text into BundleLoader.selectedBundleName. Toggling the selected button again deselects it
 * and clears the name.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectionBttn : MonoBehaviour
{
	public Image buttnTex;

	bool selected;
	static SelectionBttn lastSelectedBttn;
	BundleLoader bL;

	bool Selected{
		set{
			if(lastSelectedBttn != null){
				lastSelectedBttn.selected = !lastSelectedBttn.selected;
				lastSelectedBttn.buttnTex.fillCenter = !lastSelectedBttn.buttnTex.fillCenter;
			}

			selected = value;
			buttnTex.fillCenter = value;
			bL.selectedBundleName = selected ? GetComponentInChildren<Text>().text : string.Empty;

			if(lastSelectedBttn == this){
				lastSelectedBttn = null;
			}else{
				lastSelectedBttn = this;
			}
		}
	}
	void Start()
	{
		bL = FindObjectOfType<BundleLoader>();
	}

	public void Toggle()
	{
		Selected = !selected;
	}
}
