/*
 * Connects the on-screen match controls to the PlayerController set through SetPlayerController,
 * and holds a few match-screen actions on top of the WindowLogic window hooks. Each Input method
 * forwards the pressed state to the controller, or logs a warning while no controller is set. The
 * class also pauses play when the app goes to the background during a match, and it runs a delayed
 * camera zoom.
 */
using DebugTools;
using DG.Tweening;
using ElmeNex.Core.Utils;
using System.Collections;
using UnityEngine;

public class MatchGUI : WindowLogic {

    private PlayerController playerController = null;
    private float elapsedTime = 0.0f;
    private Color timerColor = new Color();

    public void SetPlayerController(PlayerController player) {
        playerController = player;
        if (playerController == null) {
            Debugger.LogError("PlayerController not found!");
        }
    }

    protected override void WindowShown(Window window) {
    }

    protected override void WindowPreShow(Window window, bool forward) {
        // Not used.
    }

    protected override void WindowPreHide(Window window, bool forward) {
    }

    private void AdsManagerInitSucceeded() {
    }

    private void CacheTimeoutReached(float time) {
    }

    /// <summary>
    /// Must be started with StartCoroutine. After 5 seconds it tweens the main camera's
    /// orthographic size over 2 seconds to 3.2 × (screenHeight/640) × (1024/screenWidth). Example:
    /// a 1280x720 screen gives 1.125 × 0.8 × 3.2 = 2.88, and a 1024x640 screen keeps exactly 3.2.
    /// </summary>
    public IEnumerator StartCameraAnimation() {
        yield return new WaitForSeconds(5f);
        float baseHeight = 640f;
        float baseWidth = 1024f;
        float baseOrthoSize = 3.2f;

        float screenWidth = Camera.main.pixelWidth;
        float screenHeight = Camera.main.pixelHeight;

        float heightRatio = screenHeight / baseHeight;
        float widthRatio = baseWidth / screenWidth;

        float orthoSize = heightRatio * widthRatio * baseOrthoSize;

        Camera.main.DOOrthoSize(orthoSize, 2).SetEase(Ease.InOutCubic);


    }

    public void InputLeft(bool pressed) {
        if (playerController != null) {
            playerController.Left(pressed);
        } else {
            Debugger.LogWarning("PlayerController not initialized yet.");
        }
    }

    public void InputRight(bool pressed) {
        if (playerController != null) {
            playerController.Right(pressed);
        } else {
            Debugger.LogWarning("PlayerController not initialized yet.");
        }
    }

    public void InputKick(bool pressed) {
        if (playerController != null) {
            playerController.Kick(pressed);
        } else {
            Debugger.LogWarning("PlayerController not initialized yet.");
        }
    }

    public void InputJump(bool pressed) {
        if (playerController != null) {
            playerController.Jump(pressed);
        } else {
            Debugger.LogWarning("PlayerController not initialized yet.");
        }
    }

    public void InputPowerUp(bool pressed) {
        if (playerController != null) {
            playerController.PowerUp(pressed);
        } else {
            Debugger.LogWarning("PlayerController not initialized yet.");
        }
    }

    /// <summary>
    /// Unity calls this with true when the app goes to the background. Play is paused only when a
    /// valid GameManager is in the PLAY state and no popup is open.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus
            && GameManager.IsInstanceValid
            && GameManager.Instance.gameState == GameState.PLAY
            && WindowManager.Instance.CurrentPopup == null) {
            GameManager.Instance.PauseGamePlay();
        }
    }

    /// <summary>
    /// Pauses without the state and popup checks that OnApplicationPause applies.
    /// </summary>
    public void Pause() {
        GameManager.Instance.PauseGamePlay();
    }

    /// <summary>
    /// Clears only the GameManager countdown flag.
    /// </summary>
    public void WatchVideo()
    {
        GameManager.Instance.inCountdown = false;
    }

    /// <summary>
    /// Hands the decline on to GameManager.DismissWatchVideo.
    /// </summary>
    public void NoWatchVideo()
    {
        GameManager.Instance.DismissWatchVideo();
    }
}
