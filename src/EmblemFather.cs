/*
 * Base of the views that show team emblems: whether the emblem views still have to be created,
 * and the power-up of each team of the database (by team index).
 */
using UnityEngine;

public class EmblemFather : MonoBehaviour
{
    public static bool createEmblems = true;

    public static string[] teamPowerups = new string[0];
}
