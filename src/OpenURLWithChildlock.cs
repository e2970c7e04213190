/*
 * Spawns a ChildsLock menu prefab under this object's parent and passes this object to it as the
 * caller; GoToURL opens a given address through the platform.
 */
using UnityEngine;

public class OpenURLWithChildlock : MonoBehaviour {

    private GameObject childLock;

    void Start() {
    }

    private void OpenURL() {
        ShowChildLock();
    }

    public void ShowChildLock() {
        childLock = NGUITools.AddChild(transform.parent.gameObject,
            Resources.Load<GameObject>("Prefabs/menus/ChildsLock"));

        childLock.GetComponent<ChildsLock>().MainMenuAccess = true;
        childLock.GetComponent<ChildsLock>().callingObj = gameObject;
    }

    public void GoToURL(string url) {
        Application.OpenURL(url);
    }
}
