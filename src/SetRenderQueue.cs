using UnityEngine;

/// <summary>
/// Attaching this script to a game object results in automatic changing of its material's render queue.
/// Use it with particle systems and Geometry/Transparent shaders to ensure that the particles are drawn
/// above the geometry and not behind it. Use it with GUI/Text shader to solve the draw order issue with
/// 3D label, and the rendering will be useful in the Unity 3 Flash GUI mode, too.
/// </summary>
[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
    public int renderQueue = 3000;
    private Material mMat;

    void Start()
    {
        Renderer ren = GetComponent<Renderer>();
        if (ren == null)
        {
            ParticleSystem pSys = GetComponent<ParticleSystem>();

            if (pSys != null)
                ren = pSys.GetComponent<Renderer>();
        }

            if (ren != null)
            {
                // A copy, so the queue change leaves other renderers sharing the material
                // untouched.
                mMat = new Material(ren.sharedMaterial);
                mMat.renderQueue = renderQueue;

                ren.material = mMat;
            }
    }
    private void OnDestroy()
    {
        // Materials made with new are not freed with the object, so the copy is destroyed here.
        if(mMat != null)
        Destroy(mMat);
    }
}
