/*
 * View configurator of the match window (MatchGUI): the two teams and players, the score, the clock
 * with its shrinking time line, the power-up charge bars and icon, the gamepad controls while a pad
 * is connected and the items the gameplay tutorial shows. The user plays on the left, the CPU on the
 * right.
 */
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class MatchGUIConfigurator : WindowViewConfigurator
{
    [Header("Teams and players")]
    [SerializeField] private Image leftTeamEmblem;
    [SerializeField] private Text leftTeamName;
    [SerializeField] private Image rightTeamEmblem;
    [SerializeField] private Text rightTeamName;
    [SerializeField] private Text leftPlayerName;
    [SerializeField] private Text rightPlayerName;

    [Header("Score and clock")]
    [SerializeField] private Text leftScore;
    [SerializeField] private Text rightScore;
    [SerializeField] private Text time;
    [SerializeField] private Image timerLine;

    [Header("Power-ups")]
    [SerializeField] private Image leftPowerupBar;
    [SerializeField] private Image rightPowerupBar;
    [SerializeField] private Image leftPowerupImage;

    [Header("Gamepad")]
    [SerializeField] private GameObject gamepadControls;

    [Header("Tutorial")]
    public GameObject TutorialItems;
    public GameObject LeftPowerUpIcon;
    public GameObject RightPowerUpIcon;
    public GameObject PauseButton;
    public GameObject Scoreboard;
    public GameObject Timer;
    public GameObject LeftPowerUp;
    public GameObject RightPowerUp;
    public GameObject TutorialLabelTextBackground;
    public Text TutorialLabelText;

    public void SetLeftTeam()
    {
        SetTeam(Singleton<Blackboard>.Instance.UserTeam, leftTeamEmblem, leftTeamName);
    }

    public void SetRightTeam()
    {
        SetTeam(Singleton<Blackboard>.Instance.OpponentTeam, rightTeamEmblem, rightTeamName);
    }

    private void SetTeam(TeamModel team, Image emblem, Text teamName)
    {
        if (team == null)
            return;

        emblem.sprite = Resources.Load<Sprite>(team.EmblemRound.ResourcePath);
        teamName.text = team.Name;
    }

    public void SetLeftPlayerName(string playerName)
    {
        leftPlayerName.text = playerName;
    }

    public void SetRightPlayerName(string playerName)
    {
        rightPlayerName.text = playerName;
    }

    public void SetLeftScore(int score)
    {
        leftScore.text = score.ToString();
    }

    public void SetRightScore(int score)
    {
        rightScore.text = score.ToString();
    }

    public void SetTime(int seconds)
    {
        time.text = seconds.ToString();
    }

    public void SetTimeColor(Color color)
    {
        time.color = color;
    }

    /// <summary>
    /// Shrinks the time line by the fraction of the match that has passed; a whole (1) refills it.
    /// </summary>
    public void SetTimerLineFill(float fraction)
    {
        timerLine.fillAmount = fraction >= 1f ? 1f : Mathf.Clamp01(timerLine.fillAmount - fraction);
    }

    public void SetLeftPowerupBar(float fill)
    {
        leftPowerupBar.fillAmount = fill;
    }

    public void SetRightPowerupBar(float fill)
    {
        rightPowerupBar.fillAmount = fill;
    }

    public void SetLeftPoweupImage(bool active)
    {
        leftPowerupImage.gameObject.SetActive(active);
    }

    public void SetControlsActive(bool active)
    {
        gamepadControls.SetActive(active);
    }
}
