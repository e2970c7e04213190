/*
 * Shows and hides a dialog by tweening its scale with iTween. Start collapses it to zero scale at
 * its parent's origin. Show grows it to 1 over 0.25 s, and Hide shrinks it back. IsShowing changes
 * only when the tween's completion callback runs, so it stays unchanged while an animation is
 * playing.
 */
using UnityEngine;

public class BaseDialog : CSMonoBehaviour
{    
	Vector3 startScale;
    protected string startAward = null;
    protected string endAward = null;
    protected string lastSel = null;
   
    protected bool bShowing = false;

    public string AwardAtStart
    {
        get
        {
            return startAward;
        }
        set
        {
            startAward = value;
        }
    }

    public string AwardAtEnd
    {
        get
        {
            return endAward;
        }
        set
        {
            endAward = value;
        }
    }


    public string LastSel
    {
        get
        {
            return lastSel;
        }
    }

    public bool IsShowing
    {
        get
        {
            return bShowing;
        }
    }

    public virtual void Start()
    {
		// Zero scale is the hidden size; Hide tweens back to this value.
		startScale = new Vector3(0,0,0);
		this.transform.localScale = startScale;
		
		this.transform.localPosition = Vector3.zero;
	}
	
	public virtual void Show()
	{
		// iTween calls onComplete by method name, so renaming OnShowFinish or OnHideFinish stops
		// IsShowing from updating.
		iTween.ScaleTo(gameObject, iTween.Hash("islocal",true, "x",1f,"y",1f,"z",1,"time",.25,"easeType","easeInOutQuad","onComplete","OnShowFinish"));
	}

    public virtual void Hide()
    {
		iTween.ScaleTo(gameObject, iTween.Hash("x",startScale.x,"y",startScale.y,"z",startScale.z,"time",.25,"easeType","easeInOutQuad","onComplete","OnHideFinish"));
    }

    public void OnShowFinish()
    {
        bShowing = true;
		
    }

    public void OnHideFinish()
    {
        bShowing = false;
    }
}
