/*
 * Builds stacked PolygonView layers under one parent (background, opponent, improvement preview,
 * player), each drawn from a SkillSet with its own list of colours and thicknesses. Start creates
 * only the layers whose flags are set, in a fixed order, and records each layer's list index.
 * OnEnable writes the skill labels and hooks redraw methods to the Blackboard events that match
 * the flags; OnDisable stops coroutines and removes those hooks. Subscribe and Unsubscribe
 * separately link skill upgrades to delayed label animations.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using ElmeNex.Core.Utils;

public class PolygonGroupView : MonoBehaviour
{
    /// <summary>
    /// Indexed both by skill position in AssignSkillsNames and by the (int) value of SkillType, so
    /// the order must match both.
    /// </summary>
    [SerializeField]
    private List<PolygonSkillText> skillNames;

    [SerializeField]
    private GameObject polygonViewPrefab;

    [SerializeField]
    private GameObject polygonsParent;

    [Space(10f)]
    [SerializeField]
    private AverageController average;

    /// <summary>
    /// Makes the player and opponent layers use team skill sets and listen to team-change events
    /// instead of player-change events.
    /// </summary>
    [SerializeField]
    private bool showTeamStaticstics;

    [SerializeField]
    private bool showBackground;

    [SerializeField]
    private bool showPlayer;

    [SerializeField]
    private bool showOpponent;

    [SerializeField]
    private bool showPlayerPreview;

    /// <summary>
    /// Set in Start from the order of creation; each one stays 0 until then.
    /// </summary>
    private int playerIndex;
    private int opponentIndex;
    private int playerPreviewIndex;

    private List<PolygonView> polygonsViews = new List<PolygonView>();

    [SerializeField]
    private List<Color> backgroundColor = new List<Color>();

    [SerializeField]
    private List<float> backgroundThickness = new List<float>();

    [SerializeField]
    private List<Color> playerColor = new List<Color>();

    [SerializeField]
    private List<float> playerThickness = new List<float>();

    [SerializeField]
    private List<Color> opponenentColor = new List<Color>();

    [SerializeField]
    private List<float> opponenentThickness = new List<float>();

    [SerializeField]
    private List<Color> playerPreviewColor = new List<Color>();

    [SerializeField]
    private List<float> playerPreviewThickness = new List<float>();

    /// <summary>
    /// True in Friendly mode when the user player's ID is positive. DrawPlayer then uses CPUSkills,
    /// and this check wins over team statistics.
    /// </summary>
    private bool _userPlayerWithCPUStats {
        get { return (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Friendly && Singleton<Blackboard>.Instance.UserPlayer.ID > 0); }
    }

    public void Subscribe()
    {
        Singleton<Blackboard>.Instance.UserPlayer.UserSkills.OnSkillSetUpgrade += SpeedOnOnSkillUpgrade;
    }

    public void Unsubscribe()
    {
        Singleton<Blackboard>.Instance.UserPlayer.UserSkills.OnSkillSetUpgrade -= SpeedOnOnSkillUpgrade;
    }

    /// <summary>
    /// The redraw handlers index polygonsViews through indices that Start assigns.
    /// </summary>
    void OnEnable() {
        AssignSkillsNames();

        if(showPlayer) {
            if(showTeamStaticstics)
                Singleton<Blackboard>.Instance.OnUserTeamChanged += DrawPlayer;
            else {
                Singleton<Blackboard>.Instance.OnUserPlayerChanged += DrawPlayer;
                Singleton<Blackboard>.Instance.OnUsesModified.AddListener(DrawPlayerProxy);
            }
        }

        if(showOpponent) {
            if(showTeamStaticstics)
                Singleton<Blackboard>.Instance.OnOpponentTeamChanged += DrawOpponent;
            else
                Singleton<Blackboard>.Instance.OnOpponentPlayerChanged += DrawOpponent;
        }

        if(showPlayerPreview) {
            Singleton<Blackboard>.Instance.OnUserPlayerChanged += DrawImprovedPlayer;
            Singleton<Blackboard>.Instance.OnPreviewsModified.AddListener(DrawImprovedPlayer);
        }
    }

    /// <summary>
    /// Changes from OnUsesModified redraw after 1.5 s and with a blink, not immediately.
    /// </summary>
    private void DrawPlayerProxy()
    {
        StartCoroutine(DrawPlayerWithDelay(1.5f));
    }

    private void SpeedOnOnSkillUpgrade(Skill.SkillType type)
    {
        StartCoroutine(UpgradeSkillWithTypeAndDelay(type, 1f));
    }

    private IEnumerator UpgradeSkillWithTypeAndDelay(Skill.SkillType type, float delay)
    {
        yield return new WaitForSeconds(delay);
        // The enum value is used as the list index, so SkillType 2 plays skillNames[2].
        skillNames[(int) type].Play();
    }

    private void OnDisable() {
        // Cancels pending delayed redraws and label animations, so none of them runs while the
        // object is disabled.
        StopAllCoroutines();

        if(showPlayer && Singleton<Blackboard>.IsInstanceValid) {
            if(showTeamStaticstics)
                Singleton<Blackboard>.Instance.OnUserTeamChanged -= DrawPlayer;
            else {
                Singleton<Blackboard>.Instance.OnUserPlayerChanged -= DrawPlayer;
                Singleton<Blackboard>.Instance.OnUsesModified.RemoveListener(DrawPlayerProxy);
            }
        }

        if(showOpponent && Singleton<Blackboard>.IsInstanceValid) {
            if(showTeamStaticstics)
                Singleton<Blackboard>.Instance.OnOpponentTeamChanged -= DrawOpponent;
            else
                Singleton<Blackboard>.Instance.OnOpponentPlayerChanged -= DrawOpponent;
        }

        if(showPlayerPreview && Singleton<Blackboard>.IsInstanceValid) {
            Singleton<Blackboard>.Instance.OnUserPlayerChanged -= DrawImprovedPlayer;
            Singleton<Blackboard>.Instance.OnPreviewsModified.RemoveListener(DrawImprovedPlayer);
        }
    }

    /// <summary>
    /// The background must be created first, because DrawBackground always draws index 0. The
    /// player is added last and so becomes the last child. With the background, opponent and player
    /// flags set, the indices are 0, 1 and 2.
    /// </summary>
    void Start() {
        if(showBackground) {
            AddPolygonView();
            DrawBackground();
        }

        if(showOpponent) {
            AddPolygonView();
            opponentIndex = polygonsViews.Count - 1;
            DrawOpponent();
        }

        if(showPlayerPreview) {
            AddPolygonView();
            playerPreviewIndex = polygonsViews.Count - 1;
            DrawImprovedPlayer();
        }

        if(showPlayer) {
            AddPolygonView();
            playerIndex = polygonsViews.Count - 1;
            DrawPlayer();
        }
    }

    void AddPolygonView() {
        GameObject polygonView = Instantiate(polygonViewPrefab);

        // Passing false keeps the prefab's local layout instead of converting it from world space.
        polygonView.transform.SetParent(polygonsParent.transform, false);
        polygonView.GetComponent<RectTransform>().localScale = Vector3.one;
        polygonView.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

        polygonsViews.Add(polygonView.GetComponent<PolygonView>());
    }

    void DrawBackground() {
        // Sized by the user's skill count and drawn with no skill set, so it does not depend on
        // any player's values.
        polygonsViews[0].Draw(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Skills.Count, null, 1f, true, true, true);
        polygonsViews[0].SetPolygonColor(backgroundColor);
        polygonsViews[0].SetPolygonThickness(backgroundThickness);
    }

    void DrawPlayer() {
        // Priority: CPU stats in Friendly with a positive ID, then team statistics, then the
        // user's own skills.
        var skillset = _userPlayerWithCPUStats? Singleton<Blackboard>.Instance.UserPlayer.CPUSkills : 
						   showTeamStaticstics? Singleton<Blackboard>.Instance.UserTeam.UserTeamSkillSet :
						   Singleton<Blackboard>.Instance.UserPlayer.UserSkills;

        polygonsViews[playerIndex].Draw(skillset);

        polygonsViews[playerIndex].SetPolygonColor(playerColor);
        polygonsViews[playerIndex].SetPolygonThickness(playerThickness);
    }

    private IEnumerator DrawPlayerWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        
        // The skill set is chosen again after the wait, so the layer shows the state at the end of
        // the delay.
        var skillset =  _userPlayerWithCPUStats? Singleton<Blackboard>.Instance.UserPlayer.CPUSkills :
                        showTeamStaticstics? Singleton<Blackboard>.Instance.UserTeam.UserTeamSkillSet :
                                             Singleton<Blackboard>.Instance.UserPlayer.UserSkills;

        polygonsViews[playerIndex].Blink();
        polygonsViews[playerIndex].Draw(skillset);
        polygonsViews[playerIndex].SetPolygonColor(playerColor);
        polygonsViews[playerIndex].SetPolygonThickness(playerThickness);
    }

    void DrawImprovedPlayer() {
        // Draws the temporary (preview) skills, so the layer shows the improvement before it is
        // applied.
        SkillSet improvedSkillSet = Singleton<Blackboard>.Instance.UserPlayer.UserTemporarySkills;

        polygonsViews[playerPreviewIndex].Draw(improvedSkillSet);

        polygonsViews[playerPreviewIndex].SetPolygonColor(playerPreviewColor);
        polygonsViews[playerPreviewIndex].SetPolygonThickness(playerPreviewThickness);
    }

    void DrawOpponent() {
        // Uses the team skill set when team statistics are on, and otherwise the opponent's CPU
        // skills.
        SkillSet skillSetForOpponent = showTeamStaticstics ? Singleton<Blackboard>.Instance.OpponentTeam.OpponentTeamSkillSet : Singleton<Blackboard>.Instance.OpponentPlayer.CPUSkills;

        polygonsViews[opponentIndex].Draw(skillSetForOpponent);

        polygonsViews[opponentIndex].SetPolygonColor(opponenentColor);
        polygonsViews[opponentIndex].SetPolygonThickness(opponenentThickness);
    }

    void AssignSkillsNames() {
        if(skillNames != null && skillNames.Count > 0) {
            // Loops over the user's skill count, so skillNames needs at least that many entries. A
            // null or empty list only logs an error.
            for(int i = 0 ; i < Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Skills.Count ; i++) {
                skillNames[i].skillName.text = Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Skills[i].ShortName;
            }
        } else
            DebugTools.Debugger.LogError("Unable to access skillNames in " + this.name + ". Skills names won't be configured in that view.", DebugTools.LogColor.DARK_GREY, DebugTools.LogStyle.BOLD);
    }
}
