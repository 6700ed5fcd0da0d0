/*
 * Acts as a lazily found or created singleton component that relays multiplayer connection and
 * matchmaking callbacks to subscribers. The lowercase callback methods log, update isConnected and
 * playerID, and raise the matching events. Received bytes are decoded as UTF-8 and passed on both
 * raw and as a string. The send methods only check the connection flag. A found match loads the
 * online playground scene.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using DebugTools;

public class MultiplayerManager : MonoBehaviour
{
    /// <summary>
    /// Cached reference, filled on the first read of Instance.
    /// </summary>
    private static MultiplayerManager instance;

    public bool isConnected = false;
    public string playerID;
    public event Action OnCubeMoveLeft;
    public event Action OnCubeMoveRight;
    public static event Action<string> OnReceivedStringData;
    public static event Action<byte[]> OnReceivedRawData;
    public event Action<string> OnMatchmakerFailedEvent;
    public event Action OnMatchmakerCancelled;
    public string[] playersConnected;
    public string[] opponents;
    public string[] players;

    public static MultiplayerManager Instance
    {
        get
        {
            if (instance == null)
            {
                // An existing component in the loaded scenes is looked up before any new one is
                // created.
                instance = (MultiplayerManager)FindObjectOfType(typeof(MultiplayerManager));

                // When more than one exists, it logs an error and returns the one found without
                // creating another.
                if (FindObjectsOfType(typeof(MultiplayerManager)).Length > 1)
                {
                    Debugger.LogError("[MultiplayerManager Singleton] Something went really wrong " +
                        " - there should never be more than 1 singleton!" +
                        " Reopenning the scene might fix it.");
                    return instance;
                }

                if (instance == null)
                {
                    // With none in the scene, a new GameObject carrying the component is created
                    // and kept across scene loads by DontDestroyOnLoad.
                    GameObject singleton = new GameObject();
                    instance = singleton.AddComponent<MultiplayerManager>();
                    singleton.name = "(MultiplayerManager) " + typeof(MultiplayerManager).ToString();

                    DontDestroyOnLoad(singleton);

                    Debugger.LogDebug("[MultiplayerManager Singleton] An instance of " + typeof(MultiplayerManager) +
                        " is needed in the scene, so '" + singleton +
                        "' was created with DontDestroyOnLoad.");
                }
                else
                {
                    Debugger.LogDebug("[MultiplayerManager Singleton] Using instance already created: " +
                        instance.gameObject.name);
                }
            }

            return instance;
        }
    }

    public void Initialize()
    {
    }

    public void InviteRequestReceived()
    {
        // An incoming invite is handled by opening the matchmaker.
        ShowMatchMaker();
    }

    public void Clear()
    {
    }



    public void ShowMatchMaker()
    {
    }




    public void FriendRequestControllerDismissed()
    {
        Debugger.LogDebug("Friend request controller dismissed.");
    }

    public void PlayerConnectionFailed(string msg)
    {
        Debugger.LogDebug("Player connection failed with message: " + msg);
    }

    public void AddPlayersToMatchFailed(string msg)
    {
        Debugger.LogDebug("Add players to match failed: " + msg);
    }

    public void SendRawData(string msg)
    {
        // Returns early with a log line when no player is connected.
        if (!isConnected)
        {
            Debugger.LogDebug("Sorry, user is not connected");
            return;
        }
    }

    public void SendStringData(string msg)
    {
        if (!isConnected)
        {
            Debugger.LogDebug("Sorry, user is not connected");
            return;
        }
    }

    /// <summary>
    /// Static, like the two data events, so it can be called without an instance.
    /// </summary>
    public static void receivedRawBytes(byte[] bytes)
    {
        // Build a string out of the bytes
        string msg = System.Text.Encoding.UTF8.GetString(bytes);

        Debugger.LogDebug("receivedRawBytes: " + msg);
        // Raw handlers run before string handlers, and each null check skips an event that has no
        // subscribers.
        if (OnReceivedRawData != null)
            OnReceivedRawData(bytes);

        if (OnReceivedStringData != null)
            OnReceivedStringData(msg);
    }

    public void receivedData(string data)
    {
        Debugger.LogDebug("receivedData: " + data);
        if (OnReceivedStringData != null)
            OnReceivedStringData(data);
    }

    public void playerConnected(string playerId)
    {
        Debugger.LogDebug("Player connected with ID: " + playerId);
        // The connected id is kept until playerDisconnected resets it to an empty string.
        playerID = playerId;
        isConnected = true;
    }

    public void playerDisconnected(string playerId)
    {
        Debugger.LogDebug("Player disconnected with ID: " + playerId);
        isConnected = false;
        playerID = string.Empty;
    }

    public void matchmakerFoundMatch(int playerCount)
    {
        // Reads playersConnected[0], so the array must hold at least one entry before this
        // callback runs.
        Debugger.LogDebug("Handshaking with connected players: " + playersConnected[0]);
        // Loading by name needs this scene to be in the build settings.
        SceneManager.LoadScene("Scene Online Playground");
    }

    public void matchmakerFailedEvent(string match)
    {
        Debugger.LogDebug("Match failed: " + match);
        // Subscribers receive the same message that was logged.
        if (OnMatchmakerFailedEvent != null)
            OnMatchmakerFailedEvent(match);
    }

    public void matchmakerCancelled()
    {
        Debugger.LogDebug("Matchmaking cancelled");
        if (OnMatchmakerCancelled != null)
            OnMatchmakerCancelled();
    }

    public void Right(string name)
    {
    }

    public void Left(string name)
    {
    }

    void Destroy()
    {
        Clear();
    }
}
