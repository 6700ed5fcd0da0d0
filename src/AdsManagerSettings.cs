/*
 * Holds the ad timeout lengths in seconds and the editor simulation delay ranges as an asset.
 * AdsManager starts no timeout for a value of zero.
 */
using UnityEngine;

public class AdsManagerSettings : ScriptableObject
{
    public float initTimeOut = 15f; // seconds
    public float cacheTimeOut = 15f; // seconds
    public bool simulateInEditor = true;
    public float simulatorInitMinTime = 0.5f; // seconds
    public float simulatorInitMaxTime = 3f; // seconds
    public float simulatorCacheMinTime = 0.5f; // seconds
    public float simulatorCacheMaxTime = 3f; // seconds
}
