/*
 * Shows a scrolling side dialog where the player picks a fondant covering for one cake tier. On
 * Start it fits the scroll view to the screen, reads the cake's pan shape from the current
 * session, and fills the grid with animal fondants of that shape. The tab methods refill the grid
 * with other categories. Tapping an option puts its texture on the matching tier's close-up
 * fondant and turns the texture name into a flavour string. Hide adds that string as a key
 * ingredient, slides the dialog away, and turns off that tier's frosting collider.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SideSelectionDialogCakeFondant : BaseDialog , InputListener
{
		/// <summary>
		/// Local position that Show tweens to; offScreenPosition is the target for Hide.
		/// </summary>
		public Vector3 onScreenPosition;
		public Vector3 offScreenPosition;
		public float onScreenPositionRatio;
		public float offScreenPositionRatio;
		/// <summary>
		/// The ingredients now shown in the grid, in child order. Each populateDialog call clears
		/// this list and replaces it.
		/// </summary>
		public List<Ingredient> items;
		public bool mustDragChoice;
		public bool nonImportantChoice;
		public UIGrid gridToPopulate;
		public UIScrollView scrollView;
		public GameObject containerTexture;
		public bool draggableDecorator;
		public bool variableDialogue;
		public string variableDialogueVariable;
		public string choiceType;

		private GameObject prefab;
		/// <summary>
		/// Holds only the option most recently created by instanceDecoration.
		/// </summary>
		private GameObject obj;
		public bool spawnDeco = true;
		/// <summary>
		/// Set by getShape to "Heart", "Round" or "Square" and matched against each ingredient's
		/// SubType when the grid is filled.
		/// </summary>
		private string cakeShape = string.Empty;
		/// <summary>
		/// Empty until a tap yields a known flavour; Hide hands it to the session as is.
		/// </summary>
		private string fondantSelection = string.Empty;
	
		public override void Start ()
		{
				UIPanel scrollViewPanel = transform.FindChild ("Scroll View").GetComponent<UIPanel> ();
				// Sets the clip width to the screen width less 80 pixels, so on a 1024 pixel wide
				// screen the clip is 944 wide. The height is kept.
				scrollViewPanel.baseClipRegion = new Vector4 (scrollViewPanel.baseClipRegion.x, scrollViewPanel.baseClipRegion.y, (UnityEngine.Screen.width - 80), scrollViewPanel.baseClipRegion.w);

				//adjust panel size for the aspect ratio
				if (ResolutionManager.CalculatedAspectRatio == ResolutionManager.CSAspectRatio.ThreeByTwo) {
						containerTexture.transform.localScale = new Vector3 (1.01f, 1.01f, 1.01f);
				} else if (ResolutionManager.CalculatedAspectRatio == ResolutionManager.CSAspectRatio.FourByThree) {
						containerTexture.transform.localScale = new Vector3 (1.23f, 1.1f, 1.23f);
				}
				// getShape must run first because populateDialog filters the catalogue on
				// cakeShape.
				getShape ();
				populateDialog (Ingredient.typesOf.FONDANT_ANIMAL);
		}
	
		/// <summary>
		/// Finds the pan ingredient and maps it to a shape name. With no current product it starts
		/// a session on product 0 with a heart pan, so the later reads have data. The first
		/// ItemsList Id containing "CakePan_" is taken first.
		/// </summary>
		void getShape ()
		{
				if (Singleton<GameSessionManager>.Instance.currentProduct == null) {
						Debug.LogError ("Force Shape");
						ProductLibrary.Instance.CreateCareerProductList ();
						Singleton<GameSessionManager>.Instance.StartSession (ProductLibrary.Instance.GetProduct (0), GameStates.StartPhase);
						Singleton<GameSessionManager>.Instance.AddKeyIngredient ("CakePan_Heart");
				}
				string cakeIngredient = string.Empty;
				try {
						for (int i = 0; i < Singleton<GameSessionManager>.Instance.currentProduct.ItemsList.Count; i++) {
								if (Singleton<GameSessionManager>.Instance.currentProduct.ItemsList [i].Id.Contains ("CakePan_")) {
										cakeIngredient = Singleton<GameSessionManager>.Instance.currentProduct.ItemsList [i].Id;
										break;
								}
						}
				} catch {
						// The lowercase "round" matches no switch case, so it still ends as Round
						// through the default branch.
						Debug.Log ("Coudn't get shape of cake, using default");
						cakeIngredient = "round";
				}

				// Any pan in the player's choices overrides the product's own pan, and the last
				// one wins. For example, a product pan of CakePan_Square with a chosen
				// CakePan_Heart gives Heart.
				foreach (string currentIngredient in Singleton<GameSessionManager>.Instance.currentProductItemChoices) {
						if (currentIngredient.Contains ("CakePan")) {
								cakeIngredient = currentIngredient;
						}
				}
				// An empty or unknown id falls through to Round.
				switch (cakeIngredient) {
				case "CakePan_Heart":
						cakeShape = "Heart";
						break;
				case "CakePan_Round":
						cakeShape = "Round";
						break;
				case "CakePan_Square":
						cakeShape = "Square";
						break;
				default:
						Debug.Log ("Ups, setting default...");
						cakeShape = "Round";
						break;
				}
		}

		/// <summary>
		/// Each tab rebuilds the grid with one category: tab 1 animal, 2 fancy, 3 plain, 4 pillow,
		/// 5 stripes.
		/// </summary>
		public void showTab1 ()
		{
				populateDialog (Ingredient.typesOf.FONDANT_ANIMAL);
		}

		public void showTab2 ()
		{
				populateDialog (Ingredient.typesOf.FONDANT_FANCY);
		}

		public void showTab3 ()
		{
				populateDialog (Ingredient.typesOf.FONDANT_PLAIN);
		}

		public void showTab4 ()
		{
				populateDialog (Ingredient.typesOf.FONDANT_PILLOW);
		}

		public void showTab5 ()
		{
				populateDialog (Ingredient.typesOf.FONDANT_STRIPES);
		}
	
		/// <summary>
		/// Destroy is deferred to the end of the frame, so the old children still exist while the
		/// new ones are added. instanceDecoration waits a frame before laying out the grid.
		/// </summary>
		private void cleanDialog ()
		{
				foreach (Transform child in gridToPopulate.transform) {
						GameObject.Destroy (child.gameObject);
				}
				items.Clear ();
		}
	
		/// <summary>
		/// Logs the names joined with " - ", including a trailing separator, e.g. "A - B - ".
		/// </summary>
		private void printListElementsName (List<Ingredient> list)
		{
				string names = string.Empty;
				for (int i=0; i<list.Count; i++) {
						names += list [i].Name + " - ";
				}
				Debug.Log (names);
		}
	
		public void populateDialog (Ingredient.typesOf category)
		{

				// On the first call items may still be unset, so there is nothing to clear.
				if (items != null) {
						cleanDialog ();
				}
		
				if (gridToPopulate == null) {
						Debug.LogError ("A scroll view is needed to display items");
						return;
				}
		
				// Keeps catalogue entries of the FONDANT type whose category and SubType both
				// match, so an option is built for each fondant fitting this cake's pan.
				items = IngredientCatalog.Instance.FindAll (delegate(Ingredient x) {
						return x.Type == category && x.SubType == cakeShape;
				}, IngredientCatalog.IngredientType.FONDANT);

				StartCoroutine (instanceDecoration (items.Count));
		}

		private IEnumerator instanceDecoration (int amount)
		{

				// Smooth animation is off so that Reposition places the options at once instead of
				// sliding them.
				gridToPopulate.animateSmoothly = false;
				prefab = Resources.Load ("Prefabs/PastryChef/pastryChef_decorationTemplate") as GameObject;
		
				for (int i=0; i<amount; i++) {
						
						// Each option gets its index as its name, and its drag panel is the scroll
						// view, so dragging on an option scrolls the list.
						obj = NGUITools.AddChild (gridToPopulate.gameObject, prefab);
						obj.name = i.ToString () + "_FondantOption";
						obj.transform.localScale = Vector3.one;

						obj.GetComponent<UIDragPanelContents> ().draggablePanel = scrollView;

						InputHandler handler = obj.GetComponent<InputHandler> ();
						// Dragging is off on both the handler and the drag-drop item, so an option
						// only reports taps to this listener.
						handler.Draggable = false;

						obj.GetComponent<UIDragDropItem> ().enabled = false;

						handler.Listener = this;

						// For an animal fondant with FileName "Foo" this loads
						// "Textures/PastryChef/Cake_Items/CakeFondants/Animal/SD/Foo_SD".
						string path = "Textures/PastryChef/Cake_Items/CakeFondants/" + getFolderNameByCategory (items [i].Type) + "/SD/"
								+ items [i].FileName + "_SD";
						obj.GetComponent<UITexture> ().mainTexture = Resources.Load (path) as Texture;
				}
				// One frame's wait lets the destroyed old children go before Reposition lays out
				// the grid and ResetPosition scrolls back to the start.
				yield return null;
				gridToPopulate.Reposition ();
				scrollView.ResetPosition ();
				gridToPopulate.animateSmoothly = true;
		}
		/// <summary>
		/// Maps a category to its texture subfolder. Any other category returns null.
		/// </summary>
		private string getFolderNameByCategory (Ingredient.typesOf category)
		{
				switch (category) {
				case Ingredient.typesOf.FONDANT_ANIMAL:
						return "Animal";
				case Ingredient.typesOf.FONDANT_FANCY:
						return "Fancy";
				case Ingredient.typesOf.FONDANT_PLAIN:
						return "FondantPlain";
				case Ingredient.typesOf.FONDANT_PILLOW:
						return "Pillow";
				case Ingredient.typesOf.FONDANT_STRIPES:
						return "Stripes";
				default:
						return null;
				}
		}

		/***************************************
	* InputListener implementation
	***************************************/
		public void OnDragStart (GameObject obj)
		{
		}
	
		public void OnDragUpdate (GameObject obj)
		{
		}
	
		private void setLayerAfterTween (GameObject obj)
		{
				// A UITexture with a higher depth draws above lower-depth widgets in the same
				// panel.
				obj.GetComponent<UITexture> ().depth = 15;
		}
	
		public void OnTap (GameObject obj)
		{
				changeSelectionTexture (obj);
		}
		/// <summary>
		/// Tests run in order and the first match wins. "Blueberry" comes before "Blue", so a
		/// blueberry texture is not read as blue. A name with no listed flavour clears the
		/// selection.
		/// </summary>
		private void setFondantSelection (string textureName)
		{
				if (textureName.Contains ("Blueberry")) {
						fondantSelection = PastryChefStrings.CakeFondant_Blueberry;
				} else if (textureName.Contains ("Chocolate")) {
						fondantSelection = PastryChefStrings.CakeFondant_Chocolate;
				} else if (textureName.Contains ("Orange")) {
						fondantSelection = PastryChefStrings.CakeFondant_Orange;
				} else if (textureName.Contains ("Strawberry")) {
						fondantSelection = PastryChefStrings.CakeFondant_Strawberry;
				} else if (textureName.Contains ("Lemon")) {
						fondantSelection = PastryChefStrings.CakeFondant_Lemon;
				} else if (textureName.Contains ("Vanilla")) {
						fondantSelection = PastryChefStrings.CakeFondant_Vanilla;
				} else if (textureName.Contains ("White")) {
						fondantSelection = PastryChefStrings.CakeFondant_White;
				} else if (textureName.Contains ("Blue")) {
						fondantSelection = PastryChefStrings.CakeFondant_Blue;
				} else if (textureName.Contains ("Pink")) {
						fondantSelection = PastryChefStrings.CakeFondant_Pink;
				} else if (textureName.Contains ("Purple")) {
						fondantSelection = PastryChefStrings.CakeFondant_Purple;
				} else {
						fondantSelection = string.Empty;
				}
		}

		/// <summary>
		/// The dialog's own object name picks the tier, 1 to 3. GameObject.Find returns only active
		/// objects, so the tier's close-up fondant must already be active in the scene.
		/// </summary>
		private void changeSelectionTexture (GameObject obj)
		{
				if (gameObject.name == "ScrollableSelector_masterCakeFondant1(Clone)") {
						GameObject _cake = GameObject.Find ("cake_tier1_close_fondant(Clone)").gameObject;
						_cake.SetActive (true);
						_cake.GetComponent<UITexture> ().mainTexture = obj.GetComponent<UITexture> ().mainTexture;
						// The flavour is read from the texture now on the cake, which is the
						// tapped option's texture.
						setFondantSelection (_cake.GetComponent<UITexture> ().mainTexture.name);
				} else if (gameObject.name == "ScrollableSelector_masterCakeFondant2(Clone)") {
						GameObject _cake = GameObject.Find ("cake_tier2_close_fondant(Clone)").gameObject;
						_cake.SetActive (true);
						_cake.GetComponent<UITexture> ().mainTexture = obj.GetComponent<UITexture> ().mainTexture;
						setFondantSelection (_cake.GetComponent<UITexture> ().mainTexture.name);
				} else if (gameObject.name == "ScrollableSelector_masterCakeFondant3(Clone)") {
						GameObject _cake = GameObject.Find ("cake_tier3_close_fondant(Clone)").gameObject;
						_cake.SetActive (true);
						_cake.GetComponent<UITexture> ().mainTexture = obj.GetComponent<UITexture> ().mainTexture;
						setFondantSelection (_cake.GetComponent<UITexture> ().mainTexture.name);
				} else {
						Debug.Log ("cake closeFondant not found.");
				}
		}

		/// <summary>
		/// Turns off the matching tier's frosting collider so raycasts no longer hit it once this
		/// dialog closes.
		/// </summary>
		private void disableFrostingColliders ()
		{
				if (gameObject.name == "ScrollableSelector_masterCakeFondant1(Clone)") {
						GameObject _cake = GameObject.Find ("cake_tier1_frosting(Clone)").gameObject;
						_cake.GetComponent<Collider> ().enabled = false;
				}
				if (gameObject.name == "ScrollableSelector_masterCakeFondant2(Clone)") {
						GameObject _cake = GameObject.Find ("cake_tier2_frosting(Clone)").gameObject;
						_cake.GetComponent<Collider> ().enabled = false;
				}
				if (gameObject.name == "ScrollableSelector_masterCakeFondant3(Clone)") {
						GameObject _cake = GameObject.Find ("cake_tier3_frosting(Clone)").gameObject;
						_cake.GetComponent<Collider> ().enabled = false;
				}
		}

		public void OnDragComplete (GameObject objSrc)
		{
				// Drops are handled only when the dialog is set to require dragging a choice.
				if (!mustDragChoice) {
						return;
				}
		
				Debug.Log ("OnDragComplete");
				if (!objSrc.GetComponent<BoxCollider> ().GetComponent<Collider> ().enabled) {
						objSrc.GetComponent<BoxCollider> ().GetComponent<Collider> ().enabled = true;
				}
				List<GameObject> dstObjs = GetDstObjects (objSrc);
				bool isAccepted = false;
		
				string srcGOName = GetObjectName (objSrc);

		
				// A drop is accepted if any object under the pointer has "Draggable" in its name
				// after the clone suffix is removed. The dragged source is then destroyed.
				foreach (var dstObj in dstObjs) {
						string dstObjName = GetObjectName (dstObj);
						if (dstObjName.Contains ("Draggable")) {
								isAccepted = true;
						}
				}
		
				if (isAccepted) {
						GameObject.Destroy (objSrc); 
				}
		}
	
		/// <summary>
		/// Collects every collider along the current UI camera ray, skipping any object named like
		/// the source, which includes the source itself.
		/// </summary>
		private List<GameObject> GetDstObjects (GameObject objSrc)
		{
				List<GameObject> list = new List<GameObject> ();
		
				foreach (var hit in Physics.RaycastAll (UICamera.currentRay)) {
						var go = hit.collider.gameObject;
						if (go.name.Equals (objSrc.name))
								continue;
			
						list.Add (go);
				}
		
				return list;
		}
	
		private string GetObjectName (GameObject obj)
		{
				// Removes one trailing "(Clone)(Clone)" or "(Clone)", so "Cake(Clone)(Clone)"
				// becomes "Cake". A null object gives an empty name.
				string name = (obj == null) ? string.Empty : obj.name;
				if (name.EndsWith ("(Clone)(Clone)")) {
						return name.Remove (name.Length - ("(Clone)(Clone)").Length);
				} else if (name.EndsWith ("(Clone)")) {
						return name.Remove (name.Length - ("(Clone)").Length);
				} else {
						return name;
				}
		}
	
		public void OnDragRotationComplete (GameObject obj)
		{
		}
	
		public void OnCycleComplete (GameObject obj)
		{
		}
	
		public void OnNothing (GameObject obj)
		{
		}

		/***************************************
	* BaseDialog Implementations
	***************************************/
		override public void Show ()
		{
				// Slides the dialog to onScreenPosition over 0.75 seconds. OnShowFinish runs when
				// the tween arrives.
				iTween.MoveTo (
						gameObject,
						iTween.Hash (
                                "islocal", 		true,
                                "position", 	onScreenPosition,
                                "time", 		0.75f,
                                "easeType", 	"easeInOutQuad",
                                "onComplete", 	"OnShowFinish"
					)
				);
		}

		override public void Hide ()
		{	
				// Adds whatever fondantSelection holds, even when nothing was tapped.
				if (Singleton<GameSessionManager>.Instance.currentProduct != null) {
						Singleton<GameSessionManager>.Instance.AddKeyIngredient (fondantSelection);
				}
				iTween.MoveTo (
						gameObject,
						iTween.Hash (
                                "islocal", 		true,
                                "position", 	offScreenPosition,
                                "time", 		0.75f,
                                "easeType", 	"easeInOutQuad",
                                "onComplete", 	"OnHideFinish"
					)
				);
				Singleton<SoundManager>.Instance.PlayFX (SFXNames.ScreenSlideIn2, false);
				// Runs as the slide starts, not when it finishes.
				disableFrostingColliders ();
		}
	
		public void OnShowFinish ()
		{
				bShowing = true;
		}
	
		public void OnHideFinish ()
		{
				bShowing = false;
				// Runs when the hide tween ends, so the dialog stays visible for the whole slide.
				gameObject.SetActive (false);
		}
}
