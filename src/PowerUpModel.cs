/*
 * A serializable power-up; the constructor sets only Name, so textureName starts out null.
 */
using System;

[Serializable]
public class PowerUpModel
{
    public string Name;
    public string textureName;

    public PowerUpModel(string name)
    {
        Name = name;
    }

}
