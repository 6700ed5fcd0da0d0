/*
 * An asset holding the UI canvas object and the list of per-window data records; the list starts
 * empty rather than null.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Window manager database.
/// </summary>
[Serializable]
public class WindowManagerDatabase : ScriptableObject
{
    public GameObject canvas;
    public List<WindowData> WindowsData = new List<WindowData>();
}
