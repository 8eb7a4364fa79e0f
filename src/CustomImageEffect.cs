using UnityEngine;

[ExecuteInEditMode]
public class CustomImageEffect : MonoBehaviour
{
    public Material EffectMaterial;

    private void OnRenderImage(RenderTexture src, RenderTexture dst)
    {
        // With no material assigned, the image is copied to dst unchanged.
        if (EffectMaterial != null)
        {
            Graphics.Blit(src, dst, EffectMaterial);
        }
        else
        {
            Graphics.Blit(src, dst);
        }
    }
}
