/*
 * Decides for each career whether its asset bundle group must be downloaded before the career
 * loads, and runs that download when it is needed. Shortly after enable, it asks BundleController
 * to check the PetVet group, waits for the answer, then checks PastryChef, and each answer sets
 * that career's update flag. GoToCareer then either calls the load callback at once or opens the
 * download popup and starts the group download. The popup receives the progress and calls
 * StartCareer here after the last item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QuateraCore;
using I2.Loc;


namespace TheChef
{
    /// <summary>
    /// Checks and downloads the asset bundles of each career before it is started.
    /// </summary>
    public class DownloadManager : MonoBehaviour
    {

        /// <summary>
        /// Receives the career name, which is passed on as the scene to load.
        /// </summary>
        public delegate void OnloadLevel(string sceneName);
        OnloadLevel onDownloadDone;
        private BundleManager.OnBundleDownloaded onActionDone;
        private bool pastryChefUpdate;
        private bool petVetUpdate;
        public string selectedCareer;
        public GameObject DownloadContentPopup;
        /// <summary>
        /// Set by any check callback and never cleared, so it only makes the second check wait for
        /// the first answer.
        /// </summary>
        private bool checkComplete;
        private bool allDownloadedCheck;

        void OnEnable()
        {
            // Invoke by name calls CheckAssetBundleUpdate once, one second after each enable.
            Invoke("CheckAssetBundleUpdate",1f);
        }

        void CheckAssetBundleUpdate()
        {
            StartCoroutine(CheckGroup());          
        }

        IEnumerator CheckGroup()
        {
            BundleController.instance.CheckAssetBundleGroupDownload(Constants.Career.PetVet.ToString(),
                (career, newDownload, downloadRequired, noNet) => { CareerDownloadCheckCompleted(career, newDownload, downloadRequired, noNet); });
            // The PastryChef check is sent only after the PetVet answer arrives, so the two checks
            // run one after the other.
            yield return new WaitUntil(() => { return checkComplete == true; });
            BundleController.instance.CheckAssetBundleGroupDownload (Constants.Career.PastryChef.ToString(),

                (career, newDownload, downloadRequired, noNet) => { CareerDownloadCheckCompleted(career, newDownload, downloadRequired, noNet);});
        }

        void CareerDownloadCheckCompleted(string career,bool newDownload,bool downloadRequired, bool NoNet)
        {
            checkComplete = true;
            Debug.Log("CareerDownloadCheckCompleted "+downloadRequired);

            bool update;

            // With no network and a download required, the message is shown and the career's
            // update flag is set, so its bundles are downloaded before the career starts.
            if (NoNet && downloadRequired)
            {
                PopupsHandler popupsHandler = FindObjectOfType<PopupsHandler>();
                popupsHandler.msgPopup.Show(ScriptLocalization.Get("LOC_KEY_EnableInternet"));
                update = true;
            }
            else if (!newDownload)
            {
                // Apart from the no-network case above, the flag follows newDownload: false lets
                // the career load straight away, and true forces a download first.
                update = false;

            }
            else
            {
                update = true;
            }

            // The career name picks which flag is stored; an unknown name stores nothing.
            if (career == Constants.Career.PetVet.ToString())
            {
                Debug.Log("-----CheckCompleted PetVet "+update);
                petVetUpdate = update;
            }

            if (career == Constants.Career.PastryChef.ToString())
            {
                Debug.Log("----CheckCompleted PastryChef "+update);
                pastryChefUpdate = update;
            }

            if (allDownloadedCheck)
            {
                 GoToCareer(selectedCareer, onDownloadDone);
            }

        }

        public void GoToCareer(string career, OnloadLevel onloadLevel)
        {

            DownloadContentPopup popup = DownloadContentPopup.GetComponent<DownloadContentPopup>();
            // The callback and, below, the career are stored before the manifest check, so they
            // stay set even when that check returns early.
            onDownloadDone = onloadLevel;
        
            if (allDownloadedCheck)
            {
                allDownloadedCheck = false;
                onActionDone = (total, current) => { DownloadDone(total,current);};
            }
            else
            {
                allDownloadedCheck = false;

                // Each progress report goes to the popup's UpdateSlider, which counts it and, on
                // the last one, calls StartCareer here.
                onActionDone = (total, current) =>
                {
                    DownloadDone(total, current);
                    popup.UpdateSlider(total, current);
                };
            }
            selectedCareer = career;
 


            // Without the bundle manifest, an alert is shown and nothing loads or downloads.
            if (!BundleManager.BundlesManifesExists)
            {
                DialogsManager.instance.ShowAlert(ScriptLocalization.Get("LOC_KEY_General_ServerUnavailable"), null);
                return;
            }

            if (selectedCareer == Constants.Career.PetVet.ToString())
            {
                // The flags start false, so a call made before the matching check has answered
                // loads the career without downloading.
                if (!petVetUpdate)
                {
                    if (onloadLevel != null)
                    {
                        onloadLevel(selectedCareer);
                    }

                }
                else
                {
                    // The career must be set before the popup is activated, because its OnEnable
                    // reads the career to choose the title and picture.
                    popup.SetCareer(selectedCareer);
                    DownloadContentPopup.SetActive(true);
                    BundleController.instance.StartAssetBundleGroupDownload(Constants.Career.PetVet.ToString(), onActionDone,
                        popup.NotDownloading);
                }

            }

            if (selectedCareer == Constants.Career.PastryChef.ToString())
            {
                if (!pastryChefUpdate)
                {
                    
                    if (onloadLevel != null)
                    {
                        onloadLevel(selectedCareer);
                    }
                }
                else
                {
                    popup.SetCareer(selectedCareer);
                    DownloadContentPopup.SetActive(true);
                    BundleController.instance.StartAssetBundleGroupDownload(Constants.Career.PastryChef.ToString(), onActionDone,
                        popup.NotDownloading);
                }
            }
        }

        void DownloadDone(int total,int current)
        {
        }

        public void StartCareer(string scene)
        {
            // With no stored callback, finishing a download loads nothing.
            if(onDownloadDone != null)
            {
                onDownloadDone(scene);
            }
        }
    }
}
