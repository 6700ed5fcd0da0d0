/*
 * Empty MonoBehaviour whose Start, Update and OnGUI do nothing.
 */
using UnityEngine;

public class OnlineGUIManager : MonoBehaviour
{
    private void Start()
    {

    }

    void Update()
    {

    }

    void OnGUI()
    {

    }
}
