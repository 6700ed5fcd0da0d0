/*
 * Base of the views that show team emblems: whether the emblem views still have to be created,
 * and the power-up of each team of the database as the CPU plays it (by team index, in the team
 * database's order).
 */
using UnityEngine;

public class EmblemFather : MonoBehaviour
{
    public static bool createEmblems = true;

    public static string[] teamPowerups =
    {
        "Ice", "Electric", "Ease", "BackFoot", "BackFootLine", "Crossbar", // BRA GER ARG ESP FRA BEL
        "Crossbar2", "Crossbar3", "ScissorKick", "ScissorKickIce", "ScissorKickThunder", "MassiveThunder", // POR ENG URU CRO COL MEX
        "Multishot", "Crossbar2Thunder", "Crossbar_Bubble", "Multishot_Rock", "Poison", "MediumHeadBlue", // SUI DEN SWE POL PER SRB
        "MediumHeadElectric", "MediumHeadFire", "MediumHeadPoison", "MediumHeadTele", "MediumHeadYellow", "Ice", // SEN JPN RUS NGA EGY AUS
        "Electric", "Ease", "BackFoot", "BackFootLine", "Crossbar", "Crossbar2", // MAR KOR IRN CRC TUN ISL
        "Crossbar3", "ScissorKick", "ScissorKickIce", "ScissorKickThunder", "MassiveThunder", "Multishot", // KSA PAN ITA NED CHI USA
        "Crossbar2Thunder" // BRIBERIX
    };
}
