/*
 * Fills one leaderboard row. Points packs a division id into its first 9 of 19 padded digits and
 * the score into the last 10.
 */
using System;
using System.Linq;
using ElmeNex.Core.Models;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class ScoreboardRow : MonoBehaviour {

    [SerializeField] private Image SpriteAvatar;
    [SerializeField] private Text TextUserName;
    [SerializeField] private Text TextRank;
    [SerializeField] private Text TextPoints;
    [SerializeField] private Image Background;
    [SerializeField] private Color userColorBackground;
    [SerializeField] private Color oddColorBackground;
    [SerializeField] private Color evenColorBackground;

    [SerializeField] private DivisionEmblem divisionEmblem;

    public virtual void Initialize(string UserName, int Rank, long Points, Sprite Avatar, bool user)
    {
        SpriteAvatar.sprite = Avatar;
        TextUserName.text = UserName;
        TextRank.text = Rank.ToString();
        // Example: 10000000042 pads to 0000000010000000042, giving division 1 and score 42; an
        // all-zero tail shows 0.
        var pointsText = Points.ToString("D19").Substring(9).TrimStart(new char[]{'0'});
        TextPoints.text = pointsText.Length == 0 ? "0" : pointsText;
        var id = int.Parse(Points.ToString("D19").Substring(0, 9));
        // First requires a division with this id to exist.
        divisionEmblem.SetView(Singleton<DivisionManager>.Instance.Divisions.First(division => division.ID == id));

        if (user)
        {
            Background.color = userColorBackground;
        }
        else
        {
            // Non-player rows alternate colors by rank parity.
            Background.color = Rank %2 == 0 ? evenColorBackground : oddColorBackground;
        }
    }
}
