/*
 * Opens the shared requirement popup held by PopupsHandler's instance.
 */
using UnityEngine;

public class ReqButton: MonoBehaviour
{
    public void OpenReqPopup()
    {
        Debug.Log("ASDFSADF");
        PopupsHandler.Instance.reqPopup.Open();
    }
}
