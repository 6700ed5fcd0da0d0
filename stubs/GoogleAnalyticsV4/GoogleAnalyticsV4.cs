/* Stand-in for Google Analytics for Unity's GoogleAnalyticsV4 component: the game only holds a reference to it. */
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
}
