/*
 * A startup step. Awake initialises analytics before any Start runs. Start then resets the game
 * mode to None and loads "Loader Scene" by name, which replaces this scene.
 */
using ElmeNex.Core.Data;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdsLoaderManager : MonoBehaviour
{
    private void Awake()
    {
        SingletonAnalyticsManager.Instance.InitAnalytics();
    }

    void Start()
    {
        Blackboard.Instance.gameMode = Blackboard.GameMode.None;
        ContinueToLoaderScene();
    }

    void ContinueToLoaderScene()
    {
        SceneManager.LoadScene("Loader Scene");
    }
}
