/*
 * Put on a button that asks for an ad: configured for videos, it makes sure the rewarded video
 * manager is started so that a video can be ready when the button is pressed.
 */
using ElmeNex.Core.Utils;
using UnityEngine;

public class AdRequester : MonoBehaviour
{
    public void ConfigureForVideos()
    {
        if (!Singleton<SingletonVideoAdsManager>.Instance.Initialized)
        {
            Singleton<SingletonVideoAdsManager>.Instance.Init();
        }
    }
}
