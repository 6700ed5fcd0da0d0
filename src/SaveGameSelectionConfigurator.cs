using UnityEngine;
using UnityEngine.UI;

public class SaveGameSelectionConfigurator : MonoBehaviour
{
    [SerializeField]
    private Text dateTime;

    [SerializeField]
    private Text deviceName;

    [SerializeField]
    private Text leagues;

    [SerializeField]
    private Text tournaments;

    [SerializeField]
    private Text userLevel;

    [SerializeField]
    private GameObject remoteBadge;

    [SerializeField]
    private Image backgroundImage;

    [SerializeField]
    private Color selectedColor;

    public void Configure(SaveGUIInfo info)
    {
        dateTime.text = info.conflictSaveInfo.dateTime.ToString("G");
        deviceName.text = info.conflictSaveInfo.deviceName;
        leagues.text = info.conflictSaveInfo.completedLeagues + "/" + info.conflictSaveInfo.totalLeagues;
        tournaments.text = info.conflictSaveInfo.completedTournaments + "/" + info.conflictSaveInfo.totalTournaments;
        userLevel.text = info.conflictSaveInfo.userLevel.ToString();
    }

    public void MarkAsSelected(bool selected)
    {
        if (selected)
        {
            backgroundImage.color = selectedColor;
        }
        else
        {
            backgroundImage.color = Color.white;
        }
    }
}
