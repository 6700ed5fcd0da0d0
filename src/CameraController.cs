/*
 * Opens the scene with a camera zoom from orthographic size 2 to a size fitted to the screen, then
 * asks GameManager to begin the starting process.
 */
using DebugTools;
using DG.Tweening;
using ElmeNex.Core.Utils;
using ElmeNex.TooSimple.Common;
using Toss.BusinessLogic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    const float baseHeight = 640f;
    const float baseWidth = 1024f;
    const float baseOrthoSize = 3.2f;   

    private void Awake()
    {
        StartCameraAnimation();
    }

    public void StartCameraAnimation()
    {

        Camera.main.orthographicSize = 2f;

        Camera.main.DOOrthoSize(FinalOrthoSize(), 1f)
                .SetDelay(1.2f)
                .SetEase(Ease.InOutCubic)
                .OnComplete(OnTweenCompleted);
    }

    void OnTweenCompleted()
    {
        Singleton<GameManager>.Instance.BeginTheStartingProcess();
    }

    /// <summary>
    /// Keeps the visible width at 10.24 world units. At 1920x1080: 1080/640 is 1.6875 and 1024/1920
    /// is about 0.533, so their product is 0.9, and 3.2 × 0.9 gives 2.88.
    /// </summary>
    float FinalOrthoSize()
    {
        float height = baseHeight;
        float width = baseWidth;
        float orthoSize = baseOrthoSize;

        float currentWidth = Camera.main.pixelWidth;
        float currentHeight = Camera.main.pixelHeight;

        float proportion = currentHeight / height;
        float inverseWidth = width / currentWidth;

        float finalOrthoSize = proportion * inverseWidth * orthoSize;

        return finalOrthoSize;
    }


}
