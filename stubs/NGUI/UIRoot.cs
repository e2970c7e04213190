// Stand-in for NGUI's UIRoot: the top of the UI; works out the virtual screen height (activeHeight) from the scaling
// style and the screen, the pixel size adjustment (UI pixels per screen pixel), and scales itself to 2/activeHeight.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

    public Scaling scalingStyle = Scaling.Flexible;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    // Android counts as mobile (UNITY_ANDROID build).
    public Scaling activeScaling => scalingStyle == Scaling.ConstrainedOnMobiles ? Scaling.Constrained : scalingStyle;

    public int activeHeight
    {
        get
        {
            if (activeScaling == Scaling.Constrained) return manualHeight;
            return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
        }
    }

    public float pixelSizeAdjustment => GetPixelSizeAdjustment(Screen.height);

    public float GetPixelSizeAdjustment(int height)
    {
        height = Mathf.Max(2, height);
        if (activeScaling == Scaling.Constrained) return manualHeight / (float)height;
        if (height < minimumHeight) return minimumHeight / (float)height;
        if (height > maximumHeight) return maximumHeight / (float)height;
        return 1f;
    }

    protected virtual void Start() => UpdateScale();
    void Update() => UpdateScale();

    public void UpdateScale()
    {
        float size = 2f / Mathf.Max(2, activeHeight);
        transform.localScale = new Vector3(size, size, size);
    }
}
