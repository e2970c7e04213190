using UnityEngine;

/// <summary>
/// Attaching this script to an object will change its render queue to the specified value.
/// A render queue must be specified.
/// </summary>
public class ParticleSysRenderOrder : MonoBehaviour
{

    public int renderQueue = 3000;

    private Material mMat;

    void Start()
    {
        Renderer r = GetComponent<Renderer>();

        if (r == null)
        {
            ParticleSystem ps = GetComponent<ParticleSystem>();
            if (ps != null)
                r = ps.GetComponent<Renderer>();
        }

        // With no renderer found, nothing changes.
        if (r != null)
        {
            // The shared material is copied so the new queue does not change other renderers that
            // use it.
            mMat = new Material(r.sharedMaterial);
            mMat.renderQueue = renderQueue;
            r.material = mMat;
        }
    }

    void OnDestroy()
    {
        if (mMat != null)
        {
            // This component owns the copied material, so it is destroyed along with it.
            Object.Destroy(mMat);
        }
    }
}
