// Stand-in for NGUI's UISlider: a UIProgressBar the player drags (NGUI sets the value from the touch; here the
// callers and the host set value).
public class UISlider : UIProgressBar
{
}
