using UnityEngine;

[ExecuteInEditMode]
public class CustomImageEffect : MonoBehaviour
{
    public Material EffectMaterial;

    private void OnRenderImage(RenderTexture src, RenderTexture dst)
    {
        // With no material assigned, nothing is drawn to dst.
        if (EffectMaterial != null)
        {
            Graphics.Blit(src, dst, EffectMaterial);
        }
    }
}
