/*
 * Plays and at once stops each particle system in the scene except those whose names contain the
 * listed words. One second later it resets the game through GameManager.
 */
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;

public class DummyLoader : MonoBehaviour
{

    void Start()
    {
        ParticleSystem[] listOfParticles = FindObjectsOfType<ParticleSystem>();
        Debugger.LogDebug("Numero de particulas: " + listOfParticles.Length);
        for (int i = 0; i < listOfParticles.Length; i++)
        {
            // The name checks are case-sensitive.
            if (listOfParticles[i].name.Contains("Banderines") || listOfParticles[i].name.Contains("rain") || listOfParticles[i].name.Contains("Snow"))
                continue;
            listOfParticles[i].Play();
            listOfParticles[i].Stop();
        }
        Invoke("StartGame", 1);
    }

    void StartGame()
    {
        Singleton<GameManager>.Instance.ResetGame();
    }
}
