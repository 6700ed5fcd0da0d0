/*
 * Holds one kick flag, false until EnableKick runs; DisableKick clears it and CanKick reads or
 * writes it.
 */
using UnityEngine;

public class PlayerKickEnabler : MonoBehaviour
{
    bool canKick;

    public bool CanKick
    {
        get { return canKick; }
        set { canKick = value; }
    }

    public void EnableKick()
    {
        CanKick = true; 
    }

    public void DisableKick()
    {
        CanKick = false;
    }
}
