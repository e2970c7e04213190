using UnityEngine;


public class CSMonoBehaviour : MonoBehaviour {
    /** Clean up any dangling pointers first and foremost (in NotificationCenter) **/
    public virtual void OnDestroy() {
        // Subclasses that override OnDestroy must call base, or their subscriptions stay
        // registered.
        NotificationCenter.Instance.UnsubscribeFromEvents( this );
    }
}
