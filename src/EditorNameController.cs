/*
 * Runs the player-picking and naming part of the editor. It keeps a working list of the slot's
 * players plus at most one placeholder per gender, an index into that list moved by left and right
 * buttons, and a name input. Init subscribes to events and, on the first editor visit, names the
 * editor player and adds a player of the other gender to the slot. It then builds the list, adds
 * placeholders and selects the current user player. Moving through the list writes the chosen
 * entry into Blackboard's user player and team, and AddPlayer turns a placeholder into a real
 * player. UnsubscribeAndClean removes the handlers that Init added.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class EditorNameController : MonoBehaviour
{
    [SerializeField] private InventorySelector inventorySelector;

    public Button leftButton;
    public Button rightButton;
    public InputField input;

    /// <summary>
    /// Index into currentGenderPlayers; the navigation methods keep it between 0 and Count - 1.
    /// </summary>
    public int editedPlayerIndex;

    /// <summary>
    /// Working copy of the slot's player list; placeholders are added to this copy only, not to the
    /// slot list.
    /// </summary>
    private List<PlayerModelDynamicParts> currentGenderPlayers = new List<PlayerModelDynamicParts>();

    private GenderType currentGender;

    public PlayerModel CurrentPlayer
    {
        get { return currentGenderPlayers[editedPlayerIndex].ToPlayerModel(); }
    }

    public void Init(string gender, bool allowSelection)
    {
        // Removing the handler before adding it keeps a repeated Init from attaching the category
        // handler twice.
        Blackboard.Instance.OnUserPlayerChanged += InstanceOnOnUserPlayerChanged;
        inventorySelector.OnSubCategorySelected -= InventorySelectorOnOnSubCategorySelected;
        inventorySelector.OnSubCategorySelected += InventorySelectorOnOnSubCategorySelected;

        // First visit only: the editor player takes the authenticated user name or "Player". The
        // slot list, which must already have an entry at index 0, gains a generated player of the
        // gender opposite to that entry. The flag is then cleared and saved, so this block runs
        // once.
        if (Blackboard.Instance.slot.FirstTimeEditor)
        {
            if (LeaderboardManager.Instance.localUser.authenticated &&
                !string.IsNullOrEmpty(LeaderboardManager.Instance.localUser.userName))
            {
                Blackboard.Instance.EditorPlayer.Name = LeaderboardManager.Instance.localUser.userName;
            }
            else
            {
                Blackboard.Instance.EditorPlayer.Name = "Player";
            }

            if (Blackboard.Instance.slot.PlayerModelDynamicPartsList[0].Gender == GenderType.Male)
            {
                PlayerModel female = new PlayerModel(HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase,
                    Blackboard.Instance.EditorPlayer.TeamId, GenderType.Female, false);
                Blackboard.Instance.slot.PlayerModelDynamicPartsList.Add(new PlayerModelDynamicParts(female.Name,
                    female.ID, female.Gender, female.Skin, female.TeamId, female.UserSkills, female.Parts,
                    female.IsPlaceholder, female.GoalKeeper, female.Star));
            }
            else
            {
                PlayerModel male = new PlayerModel(HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase,
                    Blackboard.Instance.EditorPlayer.TeamId, GenderType.Male, false);
                Blackboard.Instance.slot.PlayerModelDynamicPartsList.Add(new PlayerModelDynamicParts(male.Name, male.ID,
                    male.Gender, male.Skin, male.TeamId, male.UserSkills, male.Parts, male.IsPlaceholder,
                    male.GoalKeeper, male.Star));
            }

            Blackboard.Instance.slot.FirstTimeEditor = false;
            Blackboard.Instance.Save();
        }

        // Builds the working list before placeholders are added and before SetInitialPlayer
        // searches it.
        InventorySelectorOnOnSubCategorySelected(gender);

        if (allowSelection)
        {
            AddPlaceholder(GenderType.Male);
            AddPlaceholder(GenderType.Female);
        }

        SetInitialPlayer();

        if (allowSelection)
        {
            RefreshSelectionButtons();
        }
        else
        {
            DisableSelectionButtons();
            // Without selection, editing applies straight to the current user player.
            Blackboard.Instance.EditorPlayer = Blackboard.Instance.UserPlayer;
        }
    }

    /// <summary>
    /// Looks up the user player by ID and falls back to index 0 when it is absent. It then makes
    /// that entry the user player, loads its team and shows its name.
    /// </summary>
    private void SetInitialPlayer()
    {
        PlayerModelDynamicParts playerFound =
            currentGenderPlayers.FirstOrDefault(player => player.ID == Blackboard.Instance.UserPlayer.ID);

        if (playerFound != null)
        {
            editedPlayerIndex = currentGenderPlayers.IndexOf(playerFound);
        }
        else
        {
            editedPlayerIndex = 0;
        }

        Blackboard.Instance.UserPlayer = currentGenderPlayers[editedPlayerIndex].ToPlayerModel();
        Blackboard.Instance.UserTeam =
            HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.GetTeamByID(Blackboard.Instance.UserPlayer.TeamId);
        input.text = Blackboard.Instance.UserPlayer.Name;
    }

    private void AddPlaceholder(GenderType gender)
    {
        // Adds a placeholder only if that gender has none yet. The new ID is one less than the
        // last entry's ID, so a last ID of 3 gives 2. Last() throws on an empty list.
        PlayerModelDynamicParts placeholder = currentGenderPlayers.FirstOrDefault(p => p.Gender == gender && p.IsPlaceholder);

        if (placeholder == null)
        {
            PlayerModel playerModel = Blackboard.Instance.CreatePlaceholder(gender, currentGenderPlayers.Last().ID - 1);
            currentGenderPlayers.Add(playerModel.ToPlayerModelDynamicParts());
        }
    }

    private void InventorySelectorOnOnSubCategorySelected(string category)
    {
        SetCurrentGenderPlayersForGender(category);
        RefreshSelectionButtons();
    }

    /// <summary>
    /// Rebuilds the working list from the slot, which drops any placeholders added earlier.
    /// </summary>
    private void SetCurrentGenderPlayersForGender(string category)
    {
        currentGenderPlayers = new List<PlayerModelDynamicParts>(Blackboard.Instance.slot.PlayerModelDynamicPartsList);
    }

    public void UnsubscribeAndClean()
    {
        if (Blackboard.IsInstanceValid)
        {
            Blackboard.Instance.OnUserPlayerChanged -= InstanceOnOnUserPlayerChanged;
        }

        if (inventorySelector != null)
        {
            inventorySelector.OnSubCategorySelected -= InventorySelectorOnOnSubCategorySelected;
        }
    }

    /// <summary>
    /// Falls back to "Player" when the user player's name is empty.
    /// </summary>
    private void InstanceOnOnUserPlayerChanged()
    {
        if (!string.IsNullOrEmpty(Blackboard.Instance.UserPlayer.Name))
        {
            input.text = Blackboard.Instance.UserPlayer.Name;
        }
        else
        {
            input.text = "Player";
        }
    }

    /// <summary>
    /// An empty input becomes "PLAYER". The name is then stored on the editor player, copied to the
    /// user player and the list entry, and saved.
    /// </summary>
    public void NameChanged()
    {
        if (string.IsNullOrEmpty(input.text))
            input.text = "PLAYER";

        Blackboard.Instance.EditorPlayer.Name = input.text;
        UpdateName();
        Blackboard.Instance.Save();
    }

    private PlayerModelDynamicParts GetCurrentPlayer()
    {
        return currentGenderPlayers.FirstOrDefault(p => p.ID == Blackboard.Instance.UserPlayer.ID);
    }

    /// <summary>
    /// Also updates the list entry with the same ID, so the name is still there when navigation
    /// later rebuilds the user player from that entry.
    /// </summary>
    private void UpdateName()
    {
        if (Blackboard.IsInstanceValid)
        {
            Blackboard.Instance.UserPlayer.Name = input.text;

            PlayerModelDynamicParts playerFound = GetCurrentPlayer();
            if (playerFound != null)
            {
                playerFound.Name = Blackboard.Instance.UserPlayer.Name;
            }
        }
    }

    public void DisableInput()
    {
        input.readOnly = true;
    }

    public void EnableInput()
    {
        input.readOnly = false;
    }

    public void NextEditedPlayer()
    {
        // At the last entry the index rises to Count, and RightButtonPressed clamps it back to
        // Count - 1 before the list is read. For example, with Count 3, index 2 becomes 3 and then
        // 2 again.
        if (editedPlayerIndex < currentGenderPlayers.Count)
        {
            editedPlayerIndex++;
            RightButtonPressed();
            Blackboard.Instance.UserPlayer = currentGenderPlayers[editedPlayerIndex].ToPlayerModel();
            Blackboard.Instance.UserTeam =
                HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.GetTeamByID(
                    Blackboard.Instance.UserPlayer.TeamId);

            // A placeholder locks the category buttons; a real player unlocks them and makes the
            // name read-only.
            if (Blackboard.Instance.UserPlayer.IsPlaceholder)
            {
                inventorySelector.DisableCategoriesButtons();
            }
            else
            {
                inventorySelector.EnableCategoriesButtons();
                DisableInput();
            }
        }
        else
        {
            RightButtonPressed();
        }
    }

    public void PreviousEditedPlayer()
    {
        // At index 0 the index stays put and only LeftButtonPressed's button update runs.
        if (editedPlayerIndex > 0)
        {
            editedPlayerIndex--;
            LeftButtonPressed();
            Blackboard.Instance.UserPlayer = currentGenderPlayers[editedPlayerIndex].ToPlayerModel();
            Blackboard.Instance.UserTeam =
                HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.GetTeamByID(
                    Blackboard.Instance.UserPlayer.TeamId);

            if (Blackboard.Instance.UserPlayer.IsPlaceholder)
            {
                inventorySelector.DisableCategoriesButtons();
            }
            else
            {
                inventorySelector.EnableCategoriesButtons();
                DisableInput();
            }
        }
        else
        {
            LeftButtonPressed();
        }
    }

    /// <summary>
    /// Left is hidden at index 0 and right is hidden on the last entry. With 3 entries, index 0
    /// shows only right and index 2 shows only left; a single entry hides both.
    /// </summary>
    public void RefreshSelectionButtons()
    {
        if (editedPlayerIndex == 0)
        {
            leftButton.gameObject.SetActive(false);
        }
        else
        {
            leftButton.gameObject.SetActive(true);
        }

        if (currentGenderPlayers.Count == 1 || (currentGenderPlayers.Count > 1 &&
                                                editedPlayerIndex == currentGenderPlayers.Count - 1))
        {
            rightButton.gameObject.SetActive(false);
        }
        else
        {
            rightButton.gameObject.SetActive(true);
        }
    }

    public void DisableSelectionButtons()
    {
        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(false);
    }

    public void EnableSelectionButtons()
    {
        RefreshSelectionButtons();
    }

    /// <summary>
    /// Clamps an index past the end to the last entry and hides the right button there; the left
    /// button always shows after a move right.
    /// </summary>
    private void RightButtonPressed()
    {
        if (editedPlayerIndex >= (currentGenderPlayers.Count - 1))
        {
            editedPlayerIndex = currentGenderPlayers.Count - 1;
            rightButton.gameObject.SetActive(false);
        }

        leftButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clamps a negative index to 0 and hides the left button there; the right button always shows
    /// after a move left.
    /// </summary>
    private void LeftButtonPressed()
    {
        if (editedPlayerIndex <= 0)
        {
            editedPlayerIndex = 0;
            leftButton.gameObject.SetActive(false);
        }

        rightButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Marks the current placeholder as a real player, makes it the editor player, adds it to its
    /// team and saves. The working list is then rebuilt from the slot and a placeholder is re-added
    /// for each gender lacking one. Finally the buttons refresh and the selector is told a player
    /// was unlocked.
    /// </summary>
    public void AddPlayer()
    {
        Blackboard.Instance.UserPlayer.SetAsNoPlaceholder();
        Blackboard.Instance.EditorPlayer = Blackboard.Instance.UserPlayer;

        HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.GetTeamByID(Blackboard.Instance.UserPlayer.TeamId)
            .AddPlayer(Blackboard.Instance.UserPlayer, false);
        Blackboard.Instance.Save();

        SetCurrentGenderPlayersForGender(currentGender.ToString());
        AddPlaceholder(GenderType.Male);
        AddPlaceholder(GenderType.Female);
        RefreshSelectionButtons();
        inventorySelector.PlayerUnlocked();
    }
}
