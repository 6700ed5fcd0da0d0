/*
 * Shows or hides a kit preview for the user's side or, when isCpu is set, for the opponent's side,
 * choosing the kit by the option index. OnEnable and OnDisable hook SetView to the matching
 * Blackboard change event, and Start draws it once, so the preview follows later player changes.
 * SetView reads the team and player from Blackboard and builds the kit list. It then either
 * renders the chosen kit and activates the child objects, or deactivates them when that index has
 * no kit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ClothesButtonLoader : MonoBehaviour
{
    [SerializeField] private PlayerRenderer renderer;
    [SerializeField] private List<GameObject> childs;

    public int option;
    public bool isCpu;

    /// <summary>
    /// isCpu must keep its value between enable and disable, so that OnDisable removes the same
    /// handler that was added here.
    /// </summary>
    public void OnEnable()
    {
        if (!isCpu)
        {
            if (Blackboard.IsInstanceValid)
                Blackboard.Instance.OnUserPlayerChanged += SetView;
        }
        else
        {
            if (Blackboard.IsInstanceValid)
                Blackboard.Instance.OnOpponentPlayerChanged += SetView;
        }
    }

    private void OnDisable()
    {
        if (!isCpu)
        {
            if (Blackboard.IsInstanceValid)
                Blackboard.Instance.OnUserPlayerChanged -= SetView;
        }
        else
        {
            if (Blackboard.IsInstanceValid)
                Blackboard.Instance.OnOpponentPlayerChanged -= SetView;
        }
    }

    /// <summary>
    /// The change events fire only on later changes, so this first call draws the current state.
    /// </summary>
    private void Start()
    {
        SetView();
    }

    private void SetView()
    {
        TeamModel teamModel = new TeamModel();
        PlayerModel userPlayer = new PlayerModel();

        if (isCpu)
        {
            teamModel = Blackboard.Instance.OpponentTeam;
            userPlayer = Blackboard.Instance.OpponentPlayer;
        }
        else
        {
            teamModel = Blackboard.Instance.UserTeam;
            userPlayer = Blackboard.Instance.UserPlayer;
        }

        // Goalkeepers have a single kit: option 0 shows it and every other option hides the
        // children.
        if (userPlayer.GoalKeeper)
        {
            switch (option)
            {
                case 0:
                    foreach (GameObject element in childs)
                    {
                        element.SetActive(true);
                    }

                    // For the team with this ID, Kit1 is rendered in place of KitG.
                    if (teamModel.ID == "BRIBERIX")
                        renderer.Render(teamModel.Kit1, true, true);
                    else
                        renderer.Render(teamModel.KitG, true, true);

                    break;
                default:
                    foreach (GameObject element in childs)
                    {
                        element.SetActive(false);
                    }

                    break;
            }
        }
        else
        {
            List<List<AssetData>> kits;

            // Teams named in this comma-separated server list get only two kits. Array Contains
            // needs an exact match, so in "A, B" the entry " B" does not match team "B".
            string[] splitHideThirdKits = Blackboard.Instance.config.serverDataSave.HideThirdKits.Split(',');

            if (splitHideThirdKits.Contains(teamModel.ID))
            {
                kits = new List<List<AssetData>>()
                {
                    teamModel.Kit1,
                    teamModel.Kit2
                };
            }
            else
            {
                kits = new List<List<AssetData>>()
                {
                    teamModel.Kit1,
                    teamModel.Kit2,
                    teamModel.Kit3
                };
            }

            // Example: for a team in the list, option 2 fails 2 < 2 and the children are hidden. A
            // null or empty kit also hides them.
            if (option < kits.Count && kits[option] != null && kits[option].Count != 0)
            {
                foreach (GameObject element in childs)
                {
                    element.SetActive(true);
                }

                renderer.Render(kits[option], true, true);
            }
            else
            {
                foreach (GameObject element in childs)
                {
                    element.SetActive(false);
                }
            }
        }
    }
}
