/*
 * Caches one dialog GameObject per resource path. LoadDlg creates it through ObjFactory on the
 * first request and returns the stored instance after that. RefDlg, ShowDlg and HideDlg all go
 * through LoadDlg, so even hiding a dialog that was never shown creates it. The singleton instance
 * is built when the class is first used.
 */
using UnityEngine;
using System.Collections.Generic;



public class DlgManager {
	protected static DlgManager instance = new DlgManager();
	private Dictionary<string, GameObject> dialogMap;
	private BaseDialog lastDialog;
	
	private BaseDialog currDialog;
	
	/// <summary>
	/// Only dialogs created after Parent is set get parented under it; instances already in the
	/// cache keep their current parent.
	/// </summary>
	private Transform parentT= null;
	
	public Transform Parent{
		set{
			parentT = value;
		}
	}
	
	
	private DlgManager()
	{
		lastDialog = null;
		parentT = null;
		
		dialogMap = new Dictionary<string, GameObject>();
	}
	
	public static DlgManager Instance
	{
		get
		{
			return instance;
		}
	}
	
	private GameObject LoadDlg(string path)
	{
		if (dialogMap.ContainsKey(path))
		{
			return dialogMap[path];
		}
		
		GameObject dlgObj =  ObjFactory.Instance.CreateInstance(path);
		dialogMap[path] = dlgObj;
		
		if(parentT != null)
		    dlgObj.transform.parent = parentT;
		
		// The scale is reset because reparenting can change it; this step runs on every new
		// instance, whether or not a parent was set.
		dlgObj.transform.localScale = Vector3.one;
		return dialogMap[path];
	}
	
	public BaseDialog RefDlg(string path)
	{
		GameObject dlgObj = LoadDlg(path);
		if(dlgObj == null) return null;
		return dlgObj.GetComponent<BaseDialog>();
	}
	
	public void ShowDlg(string path)
	{
		GameObject dlgObj = LoadDlg(path);
		if(dlgObj == null)	return ;
		BaseDialog dlg = dlgObj.GetComponent<BaseDialog>();
		if (dlg == null) 	return;
		lastDialog = dlg;
		
		dlg.Show();
	}
	
	
	public  void HideDlg(string path)
	{

		GameObject dlgObj = LoadDlg(path);
		
		if(dlgObj == null)	return;
		
	    BaseDialog dlg 		= 	dlgObj.GetComponent<BaseDialog>();
		
		if (dlg == null) 	return;
		
		dlg.Hide();
	}

    /// <summary>
    /// This drops only the cached references, so the next request for a path creates a fresh
    /// instance.
    /// </summary>
    public void RemoveAll()
    {
        dialogMap.Clear();
    }
}
