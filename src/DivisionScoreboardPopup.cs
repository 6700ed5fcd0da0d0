/*
 * Fills a leaderboard popup with rows, switches between global and friends scope, and pages when
 * the list is dragged past either end. On show and on each scope change, SetNewScope requests the
 * board and the success event builds rows from the GK score list. Overscrolling requests a
 * ten-rank chunk whose rows replace the current ones. A second path, fed by LeaderboardLoaded and
 * UsersLoaded, merges IScore batches into a rank-sorted list, and the LoadScores coroutine adds
 * rows as profiles and avatars arrive. The loading panel's active state serves as the busy flag
 * that blocks paging.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.ElmeNex.HeadSoccer.Controllers;
using DebugTools;
using ElmeNex.Core.Properties;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;
using WindowHandlingSystem;
using Debug = UnityEngine.Debug;
using UnityEngine.SocialPlatforms;
using System.Linq;
using UnityEngine.SocialPlatforms.Impl;
using Random = UnityEngine.Random;

public class DivisionScoreboardPopup : WindowLogic
{
    private DivisionScoreboardPopupViewConfigurator configurator;

    /// <summary>
    /// Rank-sorted union of every IScore batch, with no repeated userID; LoadScores places rows by
    /// position in it.
    /// </summary>
    private List<IScore> scores = new List<IScore>();
    private bool noNewScores = false;

    private UserScope _userScope;

    public UserScope userScope
    {
        get { return _userScope; }
        private set
        {
            // Reassigning the current scope does nothing; a new scope clears rows and cached
            // scores before reloading, so the two scopes' rows never mix.
            if (_userScope.Equals(value)) return;
            _userScope = value;

            configurator.RowContainer.DestroyChildren();
            scores.Clear();

            Singleton<LeaderboardManager>.Instance.RefreshLeaderboards();
            SetNewScope(_userScope);
            configurator.RefreshButtons(value);
        }
    }

    public bool LoadingScores
    {
        // activeInHierarchy is also false when a parent of the panel is inactive, even if the
        // panel itself is set active.
        get { return configurator.LoadingPanel.activeInHierarchy; }
        private set
        {
            if (value == configurator.LoadingPanel.activeSelf) return;

            configurator.LoadingPanel.SetActive(value);
        }
    }

    private void SetNewScope(UserScope newScope)
    {
        LoadingScores = true;

        Debugger.LogError("Initializing leaderboard for scope: " + newScope);

        // Adds subscriptions on each call; the success handler removes only itself when it fires.
        Singleton<LeaderboardManager>.Instance.OnGetLeaderboardSucceded += Instance_OnGetLeaderboardSucceded;
        Singleton<LeaderboardManager>.Instance.OnGetLeaderboardFailed += Instance_OnGetLeaderboardFailed;

        Singleton<LeaderboardManager>.Instance.InitializeLeaderboard(configurator.leaderboard, configurator.RowsPerPage, newScope);
    }

    private void Instance_OnGetLeaderboardFailed()
    {
        LoadingScores = false;
    }

    private void Instance_OnGetLeaderboardSucceded(GK_Leaderboard leaderboard)
    {
        Singleton<LeaderboardManager>.Instance.OnGetLeaderboardSucceded -= Instance_OnGetLeaderboardSucceded;

        List<GK_Score> scores = leaderboard.GetScoresList(GK_TimeSpan.ALL_TIME, GK_CollectionType.GLOBAL);

        currentFirstPosition = scores.FirstOrDefault();
        currentLastPosition = scores.LastOrDefault();

        Debug.Log("Instancing " + scores.Count + " users");

        var defaultDeceleration = configurator.scrollRect.decelerationRate;
        configurator.scrollRect.decelerationRate = 0f;

        foreach (var score in scores)
        {
            GameObject leaderboardRow = Instantiate(configurator.LeaderboardRowObject);
            leaderboardRow.GetComponent<RectTransform>().SetParent(configurator.RowContainer, false);

            // Uses the first list position holding this rank, so tied ranks receive the same
            // sibling index.
            leaderboardRow.transform.SetSiblingIndex(scores.FindIndex(scr => scr.Rank == score.Rank));
        }

        configurator.scrollRect.decelerationRate = defaultDeceleration;
        configurator.RowContainer.GetComponent<GridLayoutGroup>().CalculateLayoutInputVertical();

        LoadingScores = false;

        Debug.Log("Users instanced");
    }

    protected override void WindowPreShow(Window window, bool forward)
    {
        configurator = window.WindowViewConfigurator as DivisionScoreboardPopupViewConfigurator;
        scrollRect = configurator.scrollRect;

        Singleton<LeaderboardManager>.Instance.GetLeaderboard(configurator.leaderboard);
        // Sets the backing field, so the setter's clear and reload do not run; SetNewScope does
        // the first load.
        _userScope = configurator.userScope;
        SetNewScope(configurator.userScope);
    }

    protected override void WindowPreHide(Window window, bool forward)
    {
    }

    private ScrollRect scrollRect;

    private GK_Score currentFirstPosition;
    private GK_Score currentLastPosition;

    private bool nextPage;

    public void OnValueChangeScroll(Vector2 vector)
    {
        // Normalized y runs from 1 at the top to 0 at the bottom, so this runs on mouse release
        // with the list at or past either end and no load running.
        if (!LoadingScores && Input.GetMouseButtonUp(0) && (vector.y <= 0f || vector.y >= 1f))
        {
            nextPage = vector.y < 0;

            var chunk = 10;
            // Next page starts at the last shown rank. Otherwise the start is ten ranks up,
            // clamped to 1, but stays at the first rank when that is below 10. Example: first rank
            // 25 gives 15, 10 gives 1, 5 gives 5.
            var firstScore = nextPage ? currentLastPosition.Rank : 
                             currentFirstPosition.Rank < chunk ? currentFirstPosition.Rank : 
                             Mathf.Clamp(currentFirstPosition.Rank - chunk, 1, int.MaxValue);

            // A start equal to the current first rank, as with rank 5 above, requests nothing and
            // never shows the loading panel.
            if (firstScore == currentFirstPosition.Rank)
            {
                Debug.LogError("Won't load more users. Top of the list reached.");
                return;
            }

            Debug.LogError("Will load more users starting in " + firstScore);

            LoadingScores = true;
            Singleton<LeaderboardManager>.Instance.OnGetMoreScoresSucceded += Instance_OnGetMoreScoresSucceded;
            Singleton<LeaderboardManager>.Instance.LoadMoreScoresLeaderboard(configurator.leaderboard, nextPage, firstScore, chunk);
        }
    }

    private void Instance_OnGetMoreScoresSucceded(GK_Leaderboard leaderboard)
    {
        Singleton<LeaderboardManager>.Instance.OnGetMoreScoresSucceded -= Instance_OnGetMoreScoresSucceded;

        // A page replaces all existing rows instead of appending to them.
        configurator.RowContainer.DestroyChildren();

        List<GK_Score> scores = leaderboard.GetScoresList(GK_TimeSpan.ALL_TIME, GK_CollectionType.GLOBAL);
        scores = scores.OrderBy(score => score.Rank).ToList();
        Debug.Log("Instancing " + scores.Count + " user. Is next page " + nextPage);

        var defaultDeceleration = configurator.scrollRect.decelerationRate;
        configurator.scrollRect.decelerationRate = 0f;

        int index = 0;
        foreach (var score in scores)
        {
            GameObject leaderboardRow = Instantiate(configurator.LeaderboardRowObject);
            leaderboardRow.GetComponent<RectTransform>().SetParent(configurator.RowContainer, false);

            leaderboardRow.transform.SetSiblingIndex(index);
            Debug.LogError(string.Format("User {0} is at index {1}", score.Player.DisplayName, index));

            index++;
        }

        configurator.scrollRect.decelerationRate = defaultDeceleration;
        configurator.RowContainer.GetComponent<GridLayoutGroup>().CalculateLayoutInputVertical();

        currentFirstPosition = scores.FirstOrDefault();
        currentLastPosition = scores.LastOrDefault();

        LoadingScores = false;

        Debug.Log("Users instanced");
    }

    public void FriendsScope()
    {
        userScope = UserScope.FriendsOnly;
    }

    public void GlobalScope()
    {
        userScope = UserScope.Global;
    }

    private IScore[] tempScores;
    private IUserProfile[] tempUsers;

    private void LeaderboardLoaded(string leaderboard, IScore[] scoreArray)
    {
        if (!leaderboard.Equals(configurator.leaderboard)) {
            return;
        }

        var leaderboardRef = Singleton<LeaderboardManager>.Instance.GetLeaderboard(leaderboard);
        var newScores = new List<IScore>();

        // On the first batch the local player's score is added ahead of the rest, so their row is
        // built even if the batch omits them.
        if (scores.Count == 0 && leaderboardRef.localUserScore != null)
        {
            scores.Add(leaderboardRef.localUserScore);
            newScores.Add(leaderboardRef.localUserScore);
        }

        foreach (var score in scoreArray)
        {
            // Matches on userID, so a listed player is skipped even when their rank has changed.
            if (scores.Any(s => s.userID.Equals(score.userID)))
            {
                Debug.Log(score.rank + " repeated!");
                continue;
            }

            scores.Add(score);
            newScores.Add(score);
        }

        Debug.Log(newScores.Count + " new scores!");

        // tempScores is not touched, so LoadScores keeps waiting and only clears the loading
        // panel.
        if (newScores.Count == 0)
        {
            noNewScores = true;
            return;
        }

        // The whole list is re-sorted so LoadScores can derive sibling indexes from it; only the
        // new scores are handed over.
        scores.Sort((x, y) => x.rank.CompareTo(y.rank));

        tempScores = newScores.ToArray();
    }

    private void LeaderboardError(string leaderboard)
    {
        if (leaderboard.Equals(configurator.leaderboard))
        {
            LoadingScores = false;
        }
    }

    private IEnumerator LoadScores()
    {
        tempScores = new IScore[0];
        tempUsers = new IUserProfile[0];

        yield return new WaitUntil(() => scores.Count > 0);

        while (true)
        {
            LoadingScores = false;

            yield return new WaitUntil(() =>
            {
                if (noNewScores)
                {
                    noNewScores = false;
                    LoadingScores = false;
                }

                return tempScores.Length > 0;
            });

            LoadingScores = true;
            // The next wait ends only when UsersLoaded stores an array of the same length.
            Singleton<LeaderboardManager>.Instance.LoadUsers(tempScores);

            yield return new WaitUntil(() => tempUsers.Length == tempScores.Length);

            Debug.Log("Instancing " + tempUsers.Length + " users");
            float defaultDecceleration = configurator.scrollRect.decelerationRate;
            configurator.scrollRect.decelerationRate = 0f;

            // tempUsers[i] is paired with tempScores[i] by position, so profiles must come back in
            // score order.
            for (int i = 0; i < tempUsers.Length; i++)
            {
                // In friends scope only the local player and profiles flagged as friends get a
                // row.
                if (userScope.Equals(UserScope.FriendsOnly) && tempUsers[i].id != Singleton<LeaderboardManager>.Instance.GetLeaderboard(configurator.leaderboard).localUserScore.userID && !tempUsers[i].isFriend)
                    continue;

                if (tempUsers[i].image == null)
                {
                    yield return new WaitWhile(() =>
                    {
                        Debug.Log("Waiting to image " + i);
                        return tempUsers[i].image == null;
                    });
                }

                GameObject leaderboardRow = Instantiate(configurator.LeaderboardRowObject);
                leaderboardRow.GetComponent<RectTransform>().SetParent(configurator.RowContainer, false);

                // Unity's black texture marks a missing avatar and gets the generic sprite; any
                // other image becomes a full-size, centered sprite.
                Sprite userSprite = tempUsers[i].image == Texture2D.blackTexture ? configurator.GenericAvatar : Sprite.Create(tempUsers[i].image, new Rect(0f, 0f, tempUsers[i].image.width, tempUsers[i].image.height), new Vector2(0.5f, 0.5f));

                leaderboardRow.GetComponent<ScoreboardRow>().Initialize(tempUsers[i].userName, tempScores[i].rank, tempScores[i].value, userSprite, tempUsers[i].id.Equals(Singleton<LeaderboardManager>.Instance.localUser.id));

                int index = scores.FindIndex(score => score.rank == tempScores[i].rank);
                leaderboardRow.transform.SetSiblingIndex(index);

                yield return new WaitForEndOfFrame();
            }

            configurator.scrollRect.decelerationRate = defaultDecceleration;
            configurator.RowContainer.GetComponent<GridLayoutGroup>().CalculateLayoutInputVertical();
            Debug.Log("Users instanced");

            tempScores = new IScore[0];
            tempUsers = new IUserProfile[0];
            LoadingScores = false;
        }
    }

    private void UsersLoaded(IUserProfile[] users)
    {
        tempUsers = users;
    }
}
