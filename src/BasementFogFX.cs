using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The basement fog is drawn by its own camera into a texture of the screen's size, which the fog
/// view shows over the scene.
/// </summary>
public class BasementFogFX : MonoBehaviour
{
    [SerializeField] private Camera fogCamera;
    [SerializeField] private RawImage fogView;

    private RenderTexture fogTexture;

    /// <summary>
    /// Called again on every screen size change; the texture of the old size is dropped.
    /// </summary>
    public void Init(int screenWidth, int screenHeight)
    {
        if (fogTexture != null)
        {
            fogCamera.targetTexture = null;
            Destroy(fogTexture);
        }
        fogTexture = new RenderTexture(screenWidth, screenHeight, 0, RenderTextureFormat.ARGB32);
        fogCamera.targetTexture = fogTexture;
        fogView.texture = fogTexture;
    }
}
