/*
 * Shows or hides a popup's background effect image. When Init gets a texture, it enables the
 * RawImage, makes it opaque white and assigns the texture. Without a texture, it leaves the
 * current texture and makes the colour fully transparent. DestroyRenderedEffect destroys whatever
 * texture it is given.
 */
#region Imports
using ElmeNex;
using UnityEngine.UI;
using UnityEngine;
#endregion

/// <summary>
/// Popup window view.
/// </summary>
public class PopupWindowView : MonoBehaviour
{

    [SerializeField]
    private RawImage backgroundEffectImage;

    public void Init(Texture2D effect)
    {
        if (backgroundEffectImage == null)
        {
            DebugTools.Debugger.LogError("There is no RawImage component configured.");
            return;
        }

        if (effect != null)
        {
            SetBackground(effect);
        }
        else
        {
            DebugTools.Debugger.LogDebug("There is no effect to add.");
            // Alpha 0 hides the image while leaving the component enabled.
            backgroundEffectImage.color = new Color(1, 1, 1, 0);
        }
    }

    private void SetBackground(Texture2D texture)
    {
        if (backgroundEffectImage != null)
        {
            backgroundEffectImage.enabled = true;
            backgroundEffectImage.color = new Color(1, 1, 1, 1);
            backgroundEffectImage.texture = texture;
            backgroundEffectImage.color = Color.white;
        }
    }

    /// <summary>
    /// Destroies the rendered effect.
    /// </summary>
    /// <param name="RenderedEffect">Rendered effect.</param>
    internal void DestroyRenderedEffect(Texture2D RenderedEffect)
    {        
       // Object.Destroy defers the actual destruction until after the current frame's update.
       Destroy(RenderedEffect);
    }
}
