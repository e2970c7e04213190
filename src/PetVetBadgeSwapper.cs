/*
 * Picks a badge sprite from a career title. It first uses the title from the parent's sibling
 * index at Start, and again uses the user's title whenever it changes while ListenForChange is on.
 */
using UnityEngine;

public class PetVetBadgeSwapper : MonoBehaviour 
{
	private UISprite sprite;

	public bool ListenForChange = false;
	public bool useBeginner = false;

	private PetVetCareerSettings.ePetVetTitle currentTitle;

	string[] spriteNames = {
		"Badge_Junior",
		"Badge_Apprentice",
		"Badge_Intermediate",
		"Badge_Master"
	};

	void Awake()
	{
		sprite = GetComponent<UISprite>();
	}

	void Start()
	{
		Init((PetVetCareerSettings.ePetVetTitle)(transform.parent.GetSiblingIndex() + 1));
	}

	public void Init(PetVetCareerSettings.ePetVetTitle title)
	{
		// Title 0 is skipped unless useBeginner is set. Title 2 gives Badge_Apprentice normally
		// and Badge_Intermediate with useBeginner. Titles past the array leave the sprite and
		// currentTitle unchanged.
		if(title != 0 || useBeginner)
		{
			if((int)title - (useBeginner ? 0 : 1) < spriteNames.Length)
			{
				currentTitle = title;
				//index is equal to title enum minus one
				//UNLESS we're using the beginner badge
				int index = (int)title;
				if(!useBeginner) {
					index--;
				}
				sprite.spriteName = spriteNames[index];
			}
		}
	}
	
	void Update()
	{
		if(ListenForChange)
		{
			// Polls the user's title every frame and re-initialises only when it differs from the
			// last one applied.
			if(currentTitle != PetVetUserData.Instance.GetUserTitle())
			{
				Init(PetVetUserData.Instance.GetUserTitle());
			}
		}
	}
}
