/*
 * Shows a career's download progress and launches the career when its bundle group finishes. Each
 * time the object is enabled, it clears the slider and counter and sets the title and picture from
 * selectedCareer, so the career must be set before activation. Progress reports drive
 * UpdateSlider, and failures go to NotDownloading, which shows a connection message in the scene's
 * message popup. After the last item, control returns to the scene's DownloadManager, which runs
 * the load callback it stored.
 */
using UnityEngine;
using QuateraCore;
using LevelTransition;
using I2.Loc;


namespace TheChef
{
    public class DownloadContentPopup : MonoBehaviour
    {
        public UISlider slider;
        public string selectedCareer;
        public GameObject startButton;
        public GameObject DowmloadButton;
        public UILabel Title;
        public UILabel downloading;
        public Texture Nikki;
        public Texture Ralvovik;
        public UITexture CharTexture;
        private int currentDownloadCounter;

        /// <summary>
        /// DownloadManager sets the career and then starts its download, reporting to UpdateSlider.
        /// </summary>
        public void SetCareer(string career)
        {
            selectedCareer = career;
        }

        void OnEnable()
        {
            ResetValues();
            ChangeCareerInfo();
        }

        public void GoToCareer()
        {
            startButton.SetActive(false);
            downloading.gameObject.SetActive(true);
            Debug.Log("Button pressed");
            // Only the two known career names start a download; any other value is just logged,
            // leaving the start button hidden and the downloading label shown.
            if (selectedCareer == Constants.Career.PetVet.ToString())
            {
                BundleController.instance.StartAssetBundleGroupDownload(Constants.Career.PetVet.ToString(), UpdateSlider,
                    NotDownloading);
            }
            else if (selectedCareer == Constants.Career.PastryChef.ToString())
            {
                BundleController.instance.StartAssetBundleGroupDownload(Constants.Career.PastryChef.ToString(), UpdateSlider,
                    NotDownloading);
            }
            else
            {
                Debug.Log(" Can't find career");
            }
        }

        public  void NotDownloading(string reason)
        {
            string ReasonStr;
            // Only the exact reason "NOWIFI" gets the Wi-Fi message; every other reason, null
            // included, gets the general connection message.
            if (reason == "NOWIFI")
            {
                ReasonStr = " Failed to connect to Wi-fi. Verify your Wi-fi connection.";
            }
            else
            {
                ReasonStr = " Failed to connect.  Verify your internet connection.";
            }

            var popupsHandler = FindObjectOfType<PopupsHandler>();
            popupsHandler.msgPopup.Show(ReasonStr);
        }

        private void ResetValues()
        {
            // The value is moved to a nonzero number first, so the assignment of zero below is a
            // change whatever the slider held before.
            slider.value = 0.01f;
            slider.value = 0;
            currentDownloadCounter = 0;
            downloading.gameObject.SetActive(true);
            startButton.SetActive(false);
        }

        void ChangeCareerInfo()
        {
            // A career matching neither name keeps the title and texture from the last time they
            // were set.
            if (selectedCareer == Constants.Career.PetVet.ToString())
            {
                Title.text = ScriptLocalization.Get("LOC_KEY_Professions_PetVet");
                CharTexture.mainTexture = Nikki;
            }

            if (selectedCareer == Constants.Career.PastryChef.ToString())
            {
                Title.text = ScriptLocalization.Get("LOC_KEY_Professions_PastryChef");
                CharTexture.mainTexture = Ralvovik;
            }
        }

        public  void UpdateSlider(int total, int current)
        {
            // current is treated as a zero-based index, so it is raised by one before being
            // compared with total, while the slider uses how many times this method has run.
            // Example: total 4 and indexes 0 to 3 give slider values 0.25, 0.5, 0.75 and 1, and
            // the call with index 3 makes current 4 and finishes.
            current = current + 1;
            currentDownloadCounter = currentDownloadCounter + 1;
          
            Debug.Log("------------------- UpdateSlider called"+total+"   "+current+"  counter ="+ currentDownloadCounter);

            slider.value = ((currentDownloadCounter*1f)/(total*1f));
           
            if (current == total)
            {
                DownloadDone();
            }
        }

        void DownloadDone()
        {
            downloading.gameObject.SetActive(false);
            StartCareer();
        }

        public void StartCareer()
        {
            DownloadManager manager = FindObjectOfType<DownloadManager>();
            // The manager runs the callback it stored in its own GoToCareer and passes the career
            // name as the scene.
            manager.StartCareer(selectedCareer);
        }

        public void Close()
        {
            gameObject.SetActive(false);
            ResetValues();
        }
    }
}
