/*
 * Shows a fondant picker that slides up from below; Start opens it itself. Show reads the pan
 * shape and sets each tab's preview for its configured category. It then fills the grid with plain
 * fondants of that shape and pulses an arrow. A tab click briefly disables that tab's collider and
 * refills the grid with the category at its index in tabTypes. A tap, one frame later, puts the
 * option's texture on fondantObj and takes the selection from the option's lock controller. Hide
 * records the selection, or "noFondant", as a key ingredient and slides down. When the slide ends,
 * the AwardAtEnd message goes to objectToMessage.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SideSelectionDialogCakeFondant_v2 : BaseDialog , InputListener
{
		public Vector3 onScreenPosition;
		public Vector3 offScreenPosition;
		public float onScreenPositionRatio;
		public float offScreenPositionRatio;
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
		/// The one object that shows the chosen fondant. adjustFondant sets its texture and undo
		/// clears it.
		/// </summary>
		public GameObject fondantObj;
		private GameObject currentTier;
		private GameObject obj;
		/// <summary>
		/// Method name sent with SendMessage to objectToMessage when the hide tween finishes.
		/// </summary>
		public string AwardAtEnd;
		public GameObject objectToMessage;
		public GameObject arrowObj;
		/// <summary>
		/// Indexed by the showTab methods and by setTab, so it needs an entry for each tab;
		/// showTab5 reads index 4.
		/// </summary>
		public Ingredient.typesOf[] tabTypes;
		public GameObject[] tabs;
		/// <summary>
		/// The last tapped ingredient. Hide reports it to IngredientTracker.
		/// </summary>
		private Ingredient ingredientRef;
		/// <summary>
		/// Local y where the dialog waits off screen. Show starts from it and Hide returns to it.
		/// </summary>
		private float moveFromY = -400;
		private string cakeShape = string.Empty;
		private string fondantSelection = string.Empty;
	
		public override void Start ()
		{
				// Show runs first because its getShape starts a session when none exists, so
				// CheckRecipe gets a current product.
				Show ();
				RecipeDisplayCheck.CheckRecipe (Singleton<GameSessionManager>.Instance.currentProduct, IngredientCatalog.IngredientType.FONDANT);
		}
	
		/// <summary>
		/// Works like the first dialog's shape lookup, except that a failed read falls back to
		/// "CakePan_Round", which maps to Round directly.
		/// </summary>
		void getShape ()
		{
				if (Singleton<GameSessionManager>.Instance.currentProduct == null) {
						Debug.LogError ("Force getShape");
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
						Debug.Log ("Coudn't get shape of cake, using default");
						cakeIngredient = "CakePan_Round";
				}
		
				// A pan in the player's choices overrides the product's pan, and the last one
				// wins.
				foreach (string currentIngredient in Singleton<GameSessionManager>.Instance.currentProductItemChoices) {
						if (currentIngredient.Contains ("CakePan")) {
								cakeIngredient = currentIngredient;
						}
				}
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
						Debug.Log ("oops, setting default...");
						cakeShape = "Round";
						break;
				}
		}

		/// <summary>
		/// Each tab passes its own button, which is blocked briefly, and shows the category at its
		/// index in tabTypes.
		/// </summary>
		public void showTab1 (GameObject obj)
		{
				StartCoroutine (delayedColliderDeactivation (obj));
				populateDialog (tabTypes [0]);
		}

		public void showTab2 (GameObject obj)
		{
				StartCoroutine (delayedColliderDeactivation (obj));
				populateDialog (tabTypes [1]);
		}

		public void showTab3 (GameObject obj)
		{
				StartCoroutine (delayedColliderDeactivation (obj));
				populateDialog (tabTypes [2]);
		}

		public void showTab4 (GameObject obj)
		{
				StartCoroutine (delayedColliderDeactivation (obj));
				populateDialog (tabTypes [3]);
		}

		public void showTab5 (GameObject obj)
		{
				StartCoroutine (delayedColliderDeactivation (obj));
				populateDialog (tabTypes [4]);
		}

		/// <summary>
		/// For 0.25 seconds the tab cannot be tapped again, so rapid taps don't start overlapping
		/// refills.
		/// </summary>
		private IEnumerator delayedColliderDeactivation (GameObject obj)
		{
				obj.GetComponent<Collider> ().enabled = false;
				yield return new WaitForSeconds (0.25f);
				obj.GetComponent<Collider> ().enabled = true;
		}
	
		/// <summary>
		/// The destroyed children linger until the frame ends; instanceDecoration waits a frame
		/// before Reposition.
		/// </summary>
		private void cleanDialog ()
		{
				foreach (Transform child in gridToPopulate.transform) {
						GameObject.Destroy (child.gameObject);
				}
				items.Clear ();
		}
	
		/// <summary>
		/// Logs the list names joined with " - ", ending with the separator.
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
		
				if (items != null) {
						cleanDialog ();
				}
		
				if (gridToPopulate == null) {
						Debug.LogError ("A scroll view is needed to display items");
						return;
				}

				// Keeps FONDANT catalogue entries whose category and SubType match the tab and
				// cakeShape.
				items = IngredientCatalog.Instance.FindAll (delegate(Ingredient x) {
						return x.Type == category && x.SubType == cakeShape;
				}, IngredientCatalog.IngredientType.FONDANT);

				StartCoroutine (instanceDecoration (items.Count));
		}

		private IEnumerator instanceDecoration (int amount)
		{

				// Smooth grid animation is off while options are added, and is turned back on
				// after the layout.
				gridToPopulate.animateSmoothly = false;
				prefab = Resources.Load ("Prefabs/PastryChef/pastryChef_decorationTemplate") as GameObject;
		
				for (int i=0; i<amount; i++) {
						
						obj = NGUITools.AddChild (gridToPopulate.gameObject, prefab);
						obj.name = i.ToString () + "_FondantOption";
						obj.transform.localScale = Vector3.one;
						
						obj.GetComponent<UIDragPanelContents> ().draggablePanel = scrollView;
						
						InputHandler handler = obj.GetComponent<InputHandler> ();
						// Options report only taps. Dragging is off on the handler, the drag-drop
						// item and the decor drag component.
						handler.Draggable = false;
						obj.GetComponent<UIDragDropItem> ().enabled = false;
						
						handler.Listener = this;
						
						string path = "Textures/PastryChef/Cake_Items/CakeFondants/" + getFolderNameByCategory (items [i].Type) + "/SD/" + items [i].FileName + "_SD";
						// The texture comes from IngredientTextureLoader with the cake shape, not
						// from a Resources path.
						obj.GetComponent<UITexture> ().mainTexture = IngredientTextureLoader.GetItemTexture (items [i], false, true, cakeShape);
						// Not every option needs a lock controller. When one is present, CheckLock
						// gets the ingredient, the option and the scroll view.
						IngredientLockController lockIngredient = obj.GetComponent<IngredientLockController> ();
						if (lockIngredient != null) {
								lockIngredient.CheckLock (items [i], obj, scrollView);
						}
						obj.GetComponent<DecorDragAndDrop> ().enabled = false;
				}
				yield return null;
				gridToPopulate.Reposition ();
				scrollView.ResetPosition ();
				gridToPopulate.animateSmoothly = true;
		}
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
				// A higher depth draws this texture above lower-depth widgets in its panel.
				obj.GetComponent<UITexture> ().depth = 15;
		}
	
		public void OnTap (GameObject obj)
		{
				changeSelectionTexture (obj);
		}
	
		/// <summary>
		/// Builds "&lt;style&gt;_&lt;flavour&gt;" from a texture name. The last three characters
		/// are removed to find the catalogue item, e.g. "Foo_SD" gives FileName "Foo". The first
		/// matching flavour wins, and Blueberry is tested before Blue.
		/// </summary>
		private void setFondantSelection (string textureName)
		{
				if (fondantSelection != string.Empty) {
						fondantSelection = string.Empty;
				}
				string fileNameNoEnding = string.Empty;
				fileNameNoEnding = textureName.Substring (0, textureName.Length - 3);
				Ingredient itemFoundOnCatalog = items.Find (delegate(Ingredient x) {
						return x.FileName == fileNameNoEnding;
				});
				ingredientRef = itemFoundOnCatalog;
				if (itemFoundOnCatalog.Type == Ingredient.typesOf.FONDANT_ANIMAL) {
						fondantSelection += PastryChefStrings.CakeStyle_Animal;
				}
				if (itemFoundOnCatalog.Type == Ingredient.typesOf.FONDANT_FANCY) {
						fondantSelection += PastryChefStrings.CakeStyle_Fancy;
				}
				if (itemFoundOnCatalog.Type == Ingredient.typesOf.FONDANT_PLAIN) {
						fondantSelection += PastryChefStrings.CakeStyle_Plain;
				}
				if (itemFoundOnCatalog.Type == Ingredient.typesOf.FONDANT_PILLOW) {
						fondantSelection += PastryChefStrings.CakeStyle_Pillow;
				}
				if (itemFoundOnCatalog.Type == Ingredient.typesOf.FONDANT_STRIPES) {
						fondantSelection += PastryChefStrings.CakeStyle_Stripes;
				}
				fondantSelection += "_";
				if (textureName.Contains ("Blueberry")) {
						fondantSelection += PastryChefStrings.CakeFondant_Blueberry;
				} else if (textureName.Contains ("Chocolate")) {
						fondantSelection += PastryChefStrings.CakeFondant_Chocolate;
				} else if (textureName.Contains ("Caramel")) {
						fondantSelection += PastryChefStrings.CakeFondant_Caramel;
				} else if (textureName.Contains ("Orange")) {
						fondantSelection += PastryChefStrings.CakeFondant_Orange;
				} else if (textureName.Contains ("Strawberry")) {
						fondantSelection += PastryChefStrings.CakeFondant_Strawberry;
				} else if (textureName.Contains ("Lemon")) {
						fondantSelection += PastryChefStrings.CakeFondant_Lemon;
				} else if (textureName.Contains ("Vanilla")) {
						fondantSelection += PastryChefStrings.CakeFondant_Vanilla;
				} else if (textureName.Contains ("White")) {
						fondantSelection += PastryChefStrings.CakeFondant_White;
				} else if (textureName.Contains ("Blue")) {
						fondantSelection += PastryChefStrings.CakeFondant_Blue;
				} else if (textureName.Contains ("Pink")) {
						fondantSelection += PastryChefStrings.CakeFondant_Pink;
				} else if (textureName.Contains ("Purple")) {
						fondantSelection += PastryChefStrings.CakeFondant_Purple;
				} else {
						// With no flavour found, the whole string is cleared, including the style
						// already added.
						fondantSelection = string.Empty;
				}
				Debug.Log (fondantSelection);
		}
	
		private void changeSelectionTexture (GameObject obj)
		{
				StartCoroutine (adjustFondant (obj));
		}
	
		/// <summary>
		/// Waits one frame, then applies the tapped option.
		/// </summary>
		IEnumerator adjustFondant (GameObject obj)
		{
				yield return null;
				fondantObj.GetComponent<UITexture> ().mainTexture = obj.GetComponent<UITexture> ().mainTexture;
		
				IngredientLockController lockController = obj.GetComponent<IngredientLockController> ();
				// The selection is the lockController's FileName taken from its lock controller, so
				// every option must carry an IngredientLockController with ingredientRef set.
				fondantSelection = lockController.ingredientRef.FileName;
				// ingredientRef is kept so that Hide can track which ingredient was used.
				ingredientRef = lockController.ingredientRef;

				// Reports the click with the product's DisplayMsg, "Free Play" or "Regular", and
				// the FileName that was picked.
				Product prod = Singleton<GameSessionManager>.Instance.currentProduct;
				Singleton<MyTreasureDataPlugin>.Instance.TD_Event_content_clicked (prod.DisplayMsg, prod.isFreePlay ? "Free Play" : "Regular", "PastryChef", SceneNames.BakingScene, fondantSelection, "N/A");
		}
	
		public void OnDragComplete (GameObject objSrc)
		{
		}

		private List<GameObject> GetDstObjects (GameObject objSrc)
		{
				List<GameObject> list = new List<GameObject> ();
		
				// Collects every collider along the current UI camera ray, leaving out objects
				// that share the source's name.
				foreach (RaycastHit hit in Physics.RaycastAll (UICamera.currentRay)) {
						GameObject go = hit.collider.gameObject;
						if (go.name.Equals (objSrc.name))
								continue;
			
						list.Add (go);
				}
		
				return list;
		}
	
		private string GetObjectName (GameObject obj)
		{
				// Removes one trailing "(Clone)(Clone)" or "(Clone)" suffix. A null object gives
				// an empty string.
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

		public void setTab (int tabId)
		{
				// Asks for a demo texture for this tab's category and the cake shape. If none
				// comes back, the tab keeps its current texture.
				Texture2D tabTexture = IngredientTextureLoader.GetFondantDemoTexture (tabTypes [tabId], cakeShape);

				if (tabTexture != null) {
						tabs [tabId].GetComponent<UITexture> ().mainTexture = tabTexture;
				}
		}

		/// <summary>
		/// Sets the dialog up afresh each time it opens: position, shape, tab images and grid.
		/// </summary>
		override public void Show ()
		{
				// Snaps to moveFromY so the slide always starts from off screen, even when Show is
				// called while the dialog is partly in view.
				if (transform.localPosition.y != moveFromY) {
						transform.localPosition = new Vector3 (transform.localPosition.x, moveFromY, transform.localPosition.z);
				}

				// cakeShape must be set before setTab and populateDialog, since both use it.
				getShape ();
				for (int i=0; i<tabs.Length; i++) {
						setTab (i);
				}
				populateDialog (Ingredient.typesOf.FONDANT_PLAIN);

				// Tweens local y to 0 over 0.75 seconds. No onComplete is given, so this tween
				// does not call OnShowFinish.
				iTween.MoveTo (
						gameObject,
						iTween.Hash (
                                "islocal", 		true,
                                "y", 			0,
                                "time", 		0.75f,
                                "easeType", 	"easeInOutQuad"
					)
				);
				// Scales the arrow to 1.1 and back in an endless ping-pong loop.
				iTween.ScaleTo ((arrowObj),
						iTween.Hash ("scale", Vector3.one * 1.1f, "time", 0.75f, "easeType", "easeInOutQuad", "looptype", "pingpong"));
		}
	
		override public void Hide ()
		{	
				if (Singleton<GameSessionManager>.Instance.currentProduct != null) {
						// An empty selection, meaning no tap, is recorded as "noFondant".
						if (fondantSelection != string.Empty) {
								Singleton<GameSessionManager>.Instance.AddKeyIngredient (fondantSelection);
						} else {
								Singleton<GameSessionManager>.Instance.AddKeyIngredient ("noFondant");
						}
				}
		
				iTween.MoveTo (
						gameObject, iTween.Hash (
						"islocal", 				true, 
						"y", 					moveFromY,
						"time", 				0.75f, 
						"easeType", 			"easeInOutQuad",
						"onComplete", 			"OnHideFinish"
				));
				Singleton<SoundManager>.Instance.PlayFX (SFXNames.ScreenSlideIn2, false);

				// Tracks usage only when an option was tapped during this opening.
				if (ingredientRef != null) {
						IngredientTracker.TrackIngredientUsed (ingredientRef);
				}
		}

		public void OnShowFinish ()
		{
				bShowing = true;
		}
	
		public void OnHideFinish ()
		{
				bShowing = false;
				// Runs once the slide down ends, before the dialog is deactivated. objectToMessage
				// must be set.
				objectToMessage.SendMessage (AwardAtEnd);
				gameObject.SetActive (false);
		}

		public void undo ()
		{
				// Puts a new blank Texture on fondantObj so no fondant shows. fondantSelection and
				// ingredientRef keep their values, so Hide still records the last tap.
				Texture texture = new Texture ();
				UITexture fondantTexture = fondantObj.GetComponent<UITexture> ();
				fondantTexture.mainTexture = texture; 
		}
}
