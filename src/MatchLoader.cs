/*
 * Runs the loading screen shown before a match. Pre-show empties the progress bar, picks the
 * stadium sprite for the current mode and shows the division emblem only in Division mode. The
 * load waits for render events from both player renderers. When the second one arrives, a
 * coroutine tweens the bar to half, loads "Main Scene" asynchronously with activation held back,
 * maps load progress onto the bar's second half and navigates to MatchGUI. Scene activation is
 * released only in WindowHidden.
 */
using System;
using System.Collections;
using System.Linq;
using DG.Tweening;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MatchLoader : WindowLogic 
{
    public Image scrollBar;
    public Text stadiumNameLabel;
    public PlayerRenderer user;
    public PlayerRenderer opponent;
    public GameObject divisionEmblem;

    private float initialBarSize;
    /// <summary>
    /// Operation handle created in LoadMatch, so it exists only after both players rendered;
    /// WindowHidden uses it to release activation.
    /// </summary>
    private AsyncOperation async;
    private bool userRendered = false;
    private bool opponentRendered = false;

    protected override void WindowPreShow(Window window, bool forward)
    {
        SetScrollBar();
        SetStadium();

        // Both flags are reset on each showing, so renders from an earlier showing are not
        // counted.
        userRendered = false;
        opponentRendered = false;

        // These subscriptions are removed in WindowHidden.
        user.OnPlayerRendered += UserPlayerRenderCompleted;
        opponent.OnPlayerRendered += OpponentPlayerRenderCompleted;
        
        if (Blackboard.Instance.gameMode == Blackboard.GameMode.Division)
        {
            divisionEmblem.SetActive(true);
        }
        else
        {
            divisionEmblem.SetActive(false);
        }
    }

    protected override void WindowHidden(Window window)
    {
        user.OnPlayerRendered -= UserPlayerRenderCompleted;
        opponent.OnPlayerRendered -= OpponentPlayerRenderCompleted;

        async.allowSceneActivation = true;
    }

    private void OpponentPlayerRenderCompleted()
    {
        opponentRendered = true;

        // Whichever render finishes second starts the load, so the order of the two events does
        // not matter.
        if (opponentRendered && userRendered)
        {
                StartLoad();
        }
    }

    private void UserPlayerRenderCompleted()
    {
        userRendered = true;
        
        if (opponentRendered && userRendered) 
        {
                StartLoad();
        }
    }

    private void StartLoad() 
    {
        StartCoroutine(LoadMatch());
    }

    private void SetScrollBar()
    {
        scrollBar.fillAmount = 0;
    }
    
    private void FillScrollBar()
    {
        // Each call adds 0.0075 while the fill is below 1, so starting from 0 it takes 134 calls
        // to reach 1 or more.
        if (scrollBar != null && scrollBar.fillAmount < 1)
        {
            scrollBar.fillAmount += .0075f;
        }
    }
    
    private IEnumerator LoadMatch()
    {
        scrollBar.DOFillAmount(.5f, .5f);
        
        yield return new WaitForSeconds(1.0f / 2.0f);
        
        async = SceneManager.LoadSceneAsync("Main Scene");

        // With activation held back, Unity stops reported progress at 0.9, and the loop below
        // waits for exactly that value.
        async.allowSceneActivation = false;

        while (async.progress != 0.9f)
        {
            // Maps progress 0 to 0.9 onto a fill of 0.5 to 1; for example, progress 0.45 gives 0.5
            // + 0.5 × 0.5 = 0.75.
            scrollBar.fillAmount = 0.5f + Mathf.Clamp01(async.progress / 0.9f) * .5f;
            yield return 0;
        }
        
        scrollBar.DOFillAmount(1f, .25f);

        // Navigation waits until the 0.25 s tween has brought the fill exactly to 1.
        yield return new WaitUntil(() => scrollBar.fillAmount == 1);
        WindowManager.Instance.NavigateTo(WindowId.MatchGUI);
    }
    
    private void SetStadium()
    {
        if (Blackboard.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
        {
            Blackboard.Instance.selectedStadiumSprite = new Sprite();
            Blackboard.Instance.selectedStadiumSprite = (Sprite)Resources.Load(Constants.stadiums[Constants.stadiums.Length - 1], typeof(Sprite));
            stadiumNameLabel.text = "Stadium_EDITOR";
            stadiumNameLabel.gameObject.SetActive(false);
        }
        else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Division)
        {
            // Integer Range excludes its maximum, so any stadium of the current division can be
            // picked. The promo path is built from the asset id's type, category, element and
            // first variation.
            int index = UnityEngine.Random.Range(0, DivisionManager.Instance.CurrentDivision.Stadiums.Count);
            Blackboard.Instance.currentDivisionStadium = HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetAsset(DivisionManager.Instance.CurrentDivision.Stadiums[index]);
            Blackboard.Instance.selectedStadiumSprite = (Sprite)Resources.Load(Blackboard.Instance.currentDivisionStadium.ResourcePath, typeof(Sprite));
            Blackboard.Instance.PromoImagePath = string.Format("Prefabs/Stadium Effects/Promos/{0}_{1}_{2}_{3}",
            Blackboard.Instance.currentDivisionStadium.AssetId.Type,
            Blackboard.Instance.currentDivisionStadium.AssetId.Category,
            Blackboard.Instance.currentDivisionStadium.AssetId.Element,
            Blackboard.Instance.currentDivisionStadium.AssetId.Variations.FirstOrDefault());
            stadiumNameLabel.gameObject.SetActive(false);
        }
        else
        {
            Blackboard.Instance.PromoImagePath = String.Empty;
            string path = string.Empty;
            // Unity's global random is reseeded with a value from 0 to 100 and chance falls
            // between 0 and 100. Values below 50 use the user's stadium and all others use the
            // opponent's.
            UnityEngine.Random.seed = UnityEngine.Random.Range(0, 101);
            int chance = (int)(UnityEngine.Random.value * 100f);
            
            if (chance < 50)
            {
                Blackboard.Instance.selectedStadiumName = "Stadium_" + Blackboard.Instance.UserTeam.ID;
                path = Blackboard.Instance.UserTeam.Stadium.StadiumAsset.ResourcePath;
                stadiumNameLabel.text = Blackboard.Instance.UserTeam.Stadium.Name;
            }
            else
            {
                Blackboard.Instance.selectedStadiumName = "Stadium_" + Blackboard.Instance.OpponentTeam.ID;
                path = Blackboard.Instance.OpponentTeam.Stadium.StadiumAsset.ResourcePath;
                stadiumNameLabel.text = Blackboard.Instance.OpponentTeam.Stadium.Name;
            }

            Blackboard.Instance.selectedStadiumSprite = (Sprite)Resources.Load(path, typeof(Sprite));
        }
    }
}
