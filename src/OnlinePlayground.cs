/*
 * Moves its GameObject one world unit left or right whenever MultiplayerManager raises the
 * matching cube event.
 */
using UnityEngine;

public class OnlinePlayground : MonoBehaviour
{
    private void Awake()
    {

    }

    private void Start()
    {
        // Reading Instance here creates the manager if none exists, and Destroy removes both
        // handlers again.
        MultiplayerManager.Instance.OnCubeMoveLeft += MoveTheCubeToTheLeft;
        MultiplayerManager.Instance.OnCubeMoveRight += MoveTheCubeToTheRight;
    }

    public void MoveTheCubeToTheRight()
    {
        gameObject.transform.position += Vector3.right;
    }

    public void MoveTheCubeToTheLeft()
    {
        gameObject.transform.position += Vector3.left;
    }

    void Update()
    {

    }

    void Destroy()
    {
        MultiplayerManager.Instance.OnCubeMoveLeft -= MoveTheCubeToTheLeft;
        MultiplayerManager.Instance.OnCubeMoveRight -= MoveTheCubeToTheRight;
    }
}
