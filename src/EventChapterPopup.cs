/*
 * Shows a saga event chapter's rewards and the player's progress, and can start a match.
 * WindowPreShow marks rewards reached from the chapter's progression and shows the play button
 * only when progression exists. GoToMatch sets a flag and goes back, and WindowHidden acts on it
 * after the popup closes. While shown, WindowManager events hide the player renderer whenever
 * another window opens, and show it again once the popup stack holds one window.
 */
using System.Collections.Generic;
using System.Linq;
using Com.ElmeNex.HeadSoccer.Controllers;
using ElmeNex.Core.Utils;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class EventChapterPopup : WindowLogic
{
    public PlayerLoader player;


    [SerializeField] private GUIPlayerInfo guiPlayerInfo;
    [SerializeField] private Canvas LockIcon;
    [SerializeField] private PlayerDisplayer PlayerDisplayer;
    [SerializeField] private PlayerRenderer PlayerRenderer;
    [SerializeField] private PolygonGroupView PolygonSkills;
    [SerializeField] private RectTransform playerParticleRectTransform;
    [SerializeField] private GameObject playButton;

    [SerializeField] private List<RewardItem> rewardItems;
    private List<RewardEditorModel> rewards;

    private bool UserGoToMatch;
    private bool playersInBackground;
    private List<SpriteRenderer> sprites = new List<SpriteRenderer>();

    protected override void WindowPreShow(Window window, bool forward)
    {
        UserGoToMatch = false;
        rewards = Singleton<SagaEventsManager>.Instance.CurrentChapter.rewards;

        var playerEventProgress = Singleton<SagaEventsManager>.Instance.ActiveEventProgression.Progression;
        ChapterProgression currentChapterProgress = null;
        // If several entries share the chapter number the last wins; with none the chapter counts
        // as unplayed.
        for (int i = 0; i < playerEventProgress.Count; i++)
        {
            if (playerEventProgress[i].Level == Singleton<SagaEventsManager>.Instance.CurrentChapter.number)
            {
                currentChapterProgress = playerEventProgress[i];
            }
        }

        // Sorting makes reward i fill slot i in ascending level. Example: TimesWon 2 marks levels
        // 1 and 2 reached and level 3 not.
        rewards = rewards.OrderBy(o => o.level).ToList();

        for (int i = 0; i < rewards.Count; i++)
        {
            // rewardItems needs at least as many entries as rewards; null slots are skipped.
            var rewardItem = rewardItems[i];

            if (rewardItem == null) continue;

            rewardItem.setView(rewards[i],
                currentChapterProgress != null && currentChapterProgress.TimesWon >= rewards[i].level);
        }

        playButton.SetActive(currentChapterProgress != null);
    }

    protected override void WindowShown(Window window)
    {
        Singleton<WindowManager>.Instance.OnWindowPreShow += InstanceOnOnWindowPreShow;
        Singleton<WindowManager>.Instance.OnWindowHidden += InstanceOnOnWindowHidden;
    }

    protected override void WindowPreHide(Window window, bool forward)
    {
        PlayerRenderer.gameObject.SetActive(false);
        if (Singleton<WindowManager>.IsInstanceValid)
        {
            Singleton<WindowManager>.Instance.OnWindowPreShow -= InstanceOnOnWindowPreShow;
            Singleton<WindowManager>.Instance.OnWindowHidden -= InstanceOnOnWindowHidden;
        }
    }

    protected override void WindowHidden(Window window)
    {
        // Navigation waits until this popup is hidden, so MatchPlayers opens after the Back issued
        // by GoToMatch.
        if (UserGoToMatch)
        {
            Singleton<Blackboard>.Instance.sceneToLoad = Blackboard.Scene.Game;
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchPlayers);
        }
    }

    public void GoToMatch()
    {
        UserGoToMatch = true;
        Singleton<WindowManager>.Instance.Back();
    }

    public void Back()
    {
        Singleton<WindowManager>.Instance.Back();
    }

    private void InstanceOnOnWindowHidden(Window window)
    {
        if (Singleton<WindowManager>.Instance.PopupStack.Count == 1)
        {
            this.PlayerRenderer.gameObject.SetActive(true);
        }
    }

    private void InstanceOnOnWindowPreShow(Window window, bool forward)
    {
        this.PlayerRenderer.gameObject.SetActive(false);
    }
}
