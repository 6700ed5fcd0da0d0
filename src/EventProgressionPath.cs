/*
 * Holds one map path's ordered hot points; entry i shows chapter i of the active event.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventProgressionPath : MonoBehaviour
{
    public List<GUIHotPoint> pathHotpoints;
}
