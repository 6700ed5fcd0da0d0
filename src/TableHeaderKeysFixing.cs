/*
 * On each enable, sets the draw and lose header keys from the saved localisation version. At 25 or
 * below the two labels get each other's keys; above 25 each gets its own.
 */
using UnityEngine;
using ElmeNex.Core.Utils;

public class TableHeaderKeysFixing : MonoBehaviour
{
    public NGUIToUGUITranslate drawKey;
    public NGUIToUGUITranslate loseKey;

    private void OnEnable()
    {
        //if localization is outdated, use old keys
        if (Blackboard.Instance.config.serverDataSave.localizationVersion <= 25)
        {
            drawKey.ChangeKey("LOSE_MATCH");
            loseKey.ChangeKey("DRAW_MATCH");
        }
        else
        {
            drawKey.ChangeKey("DRAW_MATCH");
            loseKey.ChangeKey("LOSE_MATCH");
        }
    }
}
