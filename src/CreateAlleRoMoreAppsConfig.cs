/*
 * Defines the serializable more-apps config: a version, a title key and a list of string-keyed app
 * entries, from which each button reads "position", "icon", "urlStore", "bundleId" and "name".
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx.Json;

public class CreateAlleRoMoreAppsConfig : MonoBehaviour
{
    public string loadDataFromURL;

    public AlleRoMoreAppsConfig dataSave = new AlleRoMoreAppsConfig();
}

[System.Serializable]
public class AlleRoMoreAppsConfig
{    
    public int version;
    public string titleKey;
    public List<Dictionary<string, string>> apps;
}

public class AlleRoApp
{
    private string urlStore;
    private string urlScheme;
    private string urlIcon;
    private Texture2D icon;
}
