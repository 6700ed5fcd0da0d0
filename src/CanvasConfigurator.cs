/*
 * Binds the Canvas to the scene's main camera on Awake, and again after any scene load that leaves
 * it without a camera. When the bound camera is wider than 16:9, the CanvasScaler is set to match
 * height.
 */
using DebugTools;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(Canvas))]
public class CanvasConfigurator : MonoBehaviour
{
    private Canvas canvas;
    private Camera camera;

    private CanvasScaler _scaler;

    private void Awake()
    {
        canvas = GetComponent<Canvas>();
        _scaler = GetComponent<CanvasScaler>();
        // A scene load can destroy the previous main camera and leave worldCamera null. The
        // handler reruns Configure for that case.
        SceneManager.sceneLoaded += this.SceneManagerOnSceneLoaded;
        
        Configure();
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= this.SceneManagerOnSceneLoaded;
    }

    private void SceneManagerOnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        if (canvas.worldCamera == null)
        {
            Debugger.LogVerbose("Reconfiguring canvas camera.");
            Configure();
        }
    }

    private void Configure()
    {
        camera = Camera.main;
        if (camera != null)
        {
            canvas.worldCamera = camera;
        }
        else
        {
            Debugger.LogError("There is no main camera in the scene. Can't configure canvas.");
        }
        
        //ワイド画面では高さに合わせる
        if (_scaler != null && canvas.worldCamera != null)
        {
            // 1.7777778 is 16:9. For example, a 2.17 aspect switches to height, while exactly 16:9
            // keeps the scaler's setting.
            if (canvas.worldCamera.aspect > 1.7777778f)
            {
                _scaler.matchWidthOrHeight = 1f;
            }
        }
    }
}
