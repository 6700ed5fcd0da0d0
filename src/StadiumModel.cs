/*
 * A serializable record holding a name and an AssetData, both set by the constructor.
 */
using System;

[Serializable]
public class StadiumModel
{
    public string Name;
    public AssetData StadiumAsset;

    public StadiumModel(string name, AssetData stadiumAsset)
    {
        Name = name;
        StadiumAsset = stadiumAsset;
    }
}
