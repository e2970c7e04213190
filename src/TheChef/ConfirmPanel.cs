using UnityEngine;
using System.Collections;

namespace TheChef
{
    /// <summary>
    /// Scripts for the confirm popup that toggles the save, delete and photo gallery buttons.
    /// </summary>
    public class ConfirmPanel : MonoBehaviour
    {
        public GameObject saveButton;
        public GameObject deleteButton;
        public GameObject displayCloseButton;
        public PhotoGalleryController photoController;

        /// <summary>
        /// Each flag blocks a repeat call while its 0.5 s fade runs, so the sound and coroutine
        /// start only once. The two flags are independent, so showing and hiding can overlap.
        /// </summary>
        private bool isShowing;
        private bool isHiding;

        /// <summary>
        /// Fades the confirm panel in and hides the save, delete and close buttons
        /// </summary>
        public void ShowConfirmPanel()
        {
            if(!isShowing)
            {
                isShowing = true;
                Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress, false);
                // The 0.5 s fade matches the 0.5 s wait in the coroutine, so the buttons change
                // only after the fade ends.
                TweenAlpha.Begin(this.gameObject, 0.5f, 1f);
                StartCoroutine(ShowButtonsAndHideButtons());
            }

        }

        /// <summary>
        /// Fades the confirm panel out and shows the save, delete and close buttons again
        /// </summary>
        public void HideConfirmPanel()
        {
            if(!isHiding)
            {
                isHiding = true;
                Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress, false);
                TweenAlpha.Begin(this.gameObject, 0.5f, 0f);
                StartCoroutine(HidePanelAndShowButtons());
            }
        }

        /// <summary>
        /// Coroutine to hide the save, delete and close buttons after timer is up, used when the confirm panel is shown
        /// </summary>
        /// <returns>The buttons and hide buttons.</returns>
        IEnumerator ShowButtonsAndHideButtons()
        {
            yield return new WaitForSeconds(0.5f);
            // Hidden while the panel is visible so they cannot be pressed behind it.
            saveButton.SetActive(false);
            deleteButton.SetActive(false);
            displayCloseButton.SetActive(false);
            // Cleared only after the buttons change, so a new show is accepted once the whole
            // sequence is done.
            isShowing = false;
        }

        /// <summary>
        /// Coroutine to show the save, delete and close buttons after timer is up, used when the confirm panel is hidden
        /// </summary>
        /// <returns>The panel and show buttons.</returns>
        IEnumerator HidePanelAndShowButtons()
        {
            yield return new WaitForSeconds(0.5f);
            saveButton.SetActive(true);
            deleteButton.SetActive(true);
            displayCloseButton.SetActive(true);
            isHiding = false;
        }
    }
}
