/*
 * Shows the end-of-competition result screen for a league or tournament and applies its outcome.
 * Start calls ViewWillAppear, which flags an ended league or tournament in the shared Blackboard
 * slot and routes it to UpdateLeagueInfo or UpdateTournamentInfo. Those fill the title, prize
 * text, images and effects, and when the user's team wins they also pay the prize and mark the
 * competition won; in either case they then deactivate the competition and save the slot. Once
 * prizePanelLoaded is set, no further result processing happens on the instance. ViewDidAppear
 * replays a win or lose animation for the current game mode, and the Facebook methods capture a
 * screenshot together with the localized share text.
 */
using System.Collections;
using UnityEngine;
using ElmeNex.Core.Utils;
using System;
using UnityEngine.UI;
using System.Globalization;
using ArabicSupport;
using Facebook.Unity;

public class Prize : WindowLogic
{
    public Text title;
    public Text coins;
    public GameObject aura;
    public GameObject facebook;
    public GameObject particleGameObject;
    public Image resultImage;
    public Text category;
    public GameObject player;
    public Animator playerAnimator;
    [SerializeField] private PlayerRenderer playerRenderer;
    public Image emblem;
    public GameObject championArc;
    public GameObject championLightCannon1;
    public GameObject championLightCannon2;
    public GameObject championLightCannon3;
    public GameObject championLightCannon4;

    [Space(10)]
    private int facebookPrize;
    /// <summary>
    /// Localized share message with the competition name inserted; TakeScreenshot puts it in the
    /// message field of the screenshot form.
    /// </summary>
    private string facebookText;

    /// <summary>
    /// Cached from particleGameObject by InitConfeti; stays null until a ParticleSystem component
    /// is found there.
    /// </summary>
    private ParticleSystem confetiParticleSystem;

    /// <summary>
    /// Set once a result has been processed. Every update and refresh method returns early when it
    /// is true, so the prize is paid and the save is made at most once per instance, even if
    /// ViewWillAppear runs again.
    /// </summary>
    private bool prizePanelLoaded;



    void Awake()
    {
        // Caching the confetti system here makes it ready before Start runs ViewWillAppear and
        // before any win path plays it.
        InitConfeti();
    }

    void Start()
    {
        // Result processing happens here, after Awake has cached the confetti system.
        ViewWillAppear();
    }

    protected override void WindowPreShow(Window window, bool forward)
    {
        // Redraws the user's player each time the window is about to show, using parts taken from
        // the Blackboard user player and the shared database.
        playerRenderer.Render(Singleton<Blackboard>.Instance.UserPlayer.GetPartsToRender(0, Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase), true, true);
    }

    private void InitConfeti()
    {
        // The null check turns repeat calls into no-ops once the system is cached; the win paths
        // call this again after activating particleGameObject. Play followed at once by Stop
        // leaves the system stopped.
        if(confetiParticleSystem == null && particleGameObject.GetComponent<ParticleSystem>() != null)
        {
            confetiParticleSystem = particleGameObject.GetComponent<ParticleSystem>();
            confetiParticleSystem.Play();
            confetiParticleSystem.Stop();
        }
    }

    private void PlayConfetiIfSupported()
    {
        // Confetti plays only on devices the Blackboard flags as high-quality; elsewhere the
        // particle object is active but idle.
        if(Singleton<Blackboard>.Instance.deviceSupportsHighQuality)
        {
            confetiParticleSystem.Play();
        }
    }

    private void RefreshIfTheLeagueHasFinished()
    {
        // Each refresh acts only while nothing has been processed and the slot flag says the prize
        // is still owed; ViewWillAppear sets that flag just before calling.
        if(prizePanelLoaded) { return;}

        if(Blackboard.Instance.slot.LeagueEndedAndPrizeNotReceived)
        {
            UpdateLeagueInfo();
        }
    }

    private void RefreshIfTheTournamentHasFinished()
    {
        if(prizePanelLoaded) { return;}

        if(Blackboard.Instance.slot.TournamentEndedAndPrizeNotReceived)
        {
            UpdateTournamentInfo();
        }
    }

    void OnDestroy()
    {
        CancelInvoke("TextureLoaderDelayed");
    }

    /// <summary>
    /// Processes the current tournament's result only while it is active. An unfinished phase just
    /// shows a placeholder title; an ended one shows win or lose content. Either way the tournament
    /// is deactivated, prizePanelLoaded is set and the slot is saved.
    /// </summary>
    private void UpdateTournamentInfo()
    {
        if(prizePanelLoaded) {return;}

        if (Blackboard.Instance.slot.CurrentTournament.Active)
        {
            if (Blackboard.Instance.slot.CurrentTournament.CurrentPhase != Phase.Ended)
            {
                title.text = "WIP...";
            }
            else
            {
                // The winner is compared by reference against the user's team below to decide
                // between the win and lose branches.
                TeamModel winner = Blackboard.Instance.slot.CurrentTournament.GetWinner();

                facebookText = Localization.Get("IHAVEWONCUP");
                // The XXXX placeholder in the localized template is replaced with the localized
                // name of the selected tournament.
                facebookText = facebookText.Replace("XXXX", Localization.Get(Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].name));

                //We insert the prize
                string curCul = Blackboard.Instance.SpecificCulture();
                int prize = Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].prize;
                // N0 formats with group separators and no decimals in the Blackboard's culture;
                // for example, 25000 shows as 25,000 in an English culture.
                coins.text = prize.ToString("N0", CultureInfo.CreateSpecificCulture(curCul));

                // Example: a prize of 1234 gives 1234 / 5 = 246.8, then / 5 = 49.36, which rounds
                // to 49, and 49 * 5 = 245. A prize of 1000 gives 200.
                facebookPrize = Mathf.RoundToInt((prize * (1/5f))/5f) * 5;

                switch (Blackboard.Instance.slot.SelectedTournament)
                {
                    case 0:
                        break;
                    case 3:
                        break;
                    case 6:
                        break;
                    case 1:
                        break;
                    case 4:
                        break;
                    case 7:
                        break;
                    case 2:
                        break;
                    case 5:
                        break;
                    case 8:
                        break;
                    default:
                        break;
                }

                // A win pays the prize into Money, posts to the leaderboard and analytics and
                // plays the winning effects; the delayed calls below switch the light cannons on
                // one at a time.
                if (winner == Blackboard.Instance.slot.CurrentTournament.PlayerTeam)
                {
                    Singleton<LeaderboardManager>.Instance.postWonCupIncreasingByOne();
                    title.color = new Color(0.007843138f, 0.29803923f, 0.59607846f);
                    title.text = Localization.Get("COMPETITIONCHAMPION");

                    // Leagues and tournaments share the same index-to-key mapping, so index 3
                    // shows the localized Professional text in either.
                    category.text = Localization.Get(SelectedCompetition(Blackboard.Instance.slot.SelectedTournament));

                    string imgPath = "Prefabs/Menu/Winner-Ball";
                    resultImage.sprite = (Sprite) Resources.Load(imgPath, typeof(Sprite));
                    // Coins are added only on this branch; the loss branch shows the prize amount
                    // without paying it.
                    Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Money, prize, CurrencyContext.NoIAP);
                    Singleton<SingletonAnalyticsManager>.Instance.ResourceWinCup(SingletonAnalyticsManager.resourceCurrency.mainCurrency, prize);
                    facebook.SetActive(false);
                    Singleton<SoundManager>.Instance.playSfx("Jingle_Win");
                    particleGameObject.SetActive(true);
                    InitConfeti();
                    PlayConfetiIfSupported();
                    PlayRandomWinAnimation();
                    emblem.sprite =  Resources.Load<Sprite>(Blackboard.Instance.slot.CurrentTournament.PlayerTeam.EmblemRound.ResourcePath);
                    for (var i = 0; i < 4; i++)
                    {
                        // Four delayed calls fire at 0.4, 0.8, 1.2 and 1.6 seconds. Each turns on
                        // the first cannon that is still inactive, so the cannons light in order 1
                        // to 4.
                        Invoke("ActivateLightCannons", (0.4f * (i+1)));
                    }
                    championArc.SetActive(true);
                    // Sets won on the selected tournament entry, so the Save call after the branch
                    // stores it.
                    MarkCurrentCompetitionAsWon(Competition.Tournament);
                    Singleton<SingletonAnalyticsManager>.Instance.DesignCupWin();
                }
                else
                {
                    title.color = new Color(0.17254902f, 0.17254902f, 0.17254902f);
                    title.text = Localization.Get("LOSE");

                    category.text = Localization.Get(SelectedCompetition(Blackboard.Instance.slot.SelectedTournament));

                    string imgPath = "Prefabs/Menu/Loser-Ball";
                    resultImage.sprite = (Sprite) Resources.Load(imgPath, typeof(Sprite));
                    // Destroy removes the aura object for good, so it cannot be brought back later
                    // on this instance.
                    Destroy(aura);
                    facebook.SetActive(false);
                    Singleton<SoundManager>.Instance.playSfx("Jingle_Lose");
                    particleGameObject.SetActive(false);
                    // A loss hides the arch and all four cannons explicitly, whatever state the
                    // scene left them in.
                    championArc.SetActive(false);
                    championLightCannon1.SetActive(false);
                    championLightCannon2.SetActive(false);
                    championLightCannon3.SetActive(false);
                    championLightCannon4.SetActive(false);
                    PlayRandomLoseAnimation();
                    emblem.sprite =  Resources.Load<Sprite>(Blackboard.Instance.slot.CurrentTournament.PlayerTeam.EmblemRound.ResourcePath);
                    Singleton<SingletonAnalyticsManager>.Instance.DesignCupLose();
                }
            }

            // Reached for both finished and unfinished active tournaments. Once the tournament is
            // deactivated, TournamentEnded returns false, so a later ViewWillAppear finds nothing
            // to do.
            this.prizePanelLoaded = true;
            Blackboard.Instance.slot.CurrentTournament.Active = false;
            Blackboard.Instance.Save(1);
        }
    }

    /// <summary>
    /// Each call turns on only the first inactive cannon, checking them in order 1 to 4; once all
    /// four are active, further calls change nothing.
    /// </summary>
    private void ActivateLightCannons()
    {
        if(!championLightCannon1.activeSelf)
        {
            championLightCannon1.SetActive(true);
        }
        else if(!championLightCannon2.activeSelf)
        {
            championLightCannon2.SetActive(true);
        } 
        else if(!championLightCannon3.activeSelf)
        {
            championLightCannon3.SetActive(true);
        } 
        else if(!championLightCannon4.activeSelf)
        {
            championLightCannon4.SetActive(true);
        }
    }

    /// <summary>
    /// League counterpart of UpdateTournamentInfo. The league counts as finished when CurrentStage
    /// is at least Stages.Count - 1, and the winner is the first team in the classification order.
    /// </summary>
    private void UpdateLeagueInfo()
    {
        if(prizePanelLoaded) {return;}

        if (Blackboard.Instance.slot.CurrentLeague.Active)
        {
            int stages = Blackboard.Instance.slot.CurrentLeague.Stages.Count;
            int currentState = Blackboard.Instance.slot.CurrentLeague.CurrentStage;
            // Example: with 10 stages, CurrentStage 0 to 8 shows the placeholder title and 9 or
            // more shows the result; ViewWillAppear only gets here when CurrentStage equals 10.
            if (currentState < stages-1)
            {
                title.text = "WIP...";
            }
            else
            {
                TeamModel winner;

                // Index 0 of the classification order is treated as the league winner and is
                // compared by reference with the user's team.
                winner = Blackboard.Instance.slot.CurrentLeague.GetClasificationOrder()[0];

                facebookText = Localization.Get("IHAVEWONLEAGUE");
                facebookText = facebookText.Replace("XXXX", Localization.Get(Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].name));

                //We insert the prize
                string curCul = Blackboard.Instance.SpecificCulture();
                int prize = Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].prize;
                coins.text = prize.ToString("N0", CultureInfo.CreateSpecificCulture(curCul));
                
                // Uses the same one-fifth, multiple-of-five rounding as for tournaments.
                facebookPrize = Mathf.RoundToInt((prize * (1/5f))/5f) * 5;

                switch (Blackboard.Instance.slot.SelectedLeague)
                {
                    case 0:
                        break;
                    case 3:
                        break;
                    case 6:
                        break;
                    case 1:
                        break;
                    case 4:
                        break;
                    case 7:
                        break;
                    case 2:
                        break;
                    case 5:
                        break;
                    case 8:
                        break;
                     
                    default:
                        break;
                }

                // Neither branch here starts a player animation; ViewDidAppear plays one when the
                // game mode is League.
                if (winner == Blackboard.Instance.slot.CurrentLeague.PlayerTeam)
                {
                    Singleton<LeaderboardManager>.Instance.postWonLeagueIncreasingByOne();
                    title.color = new Color(0.007843138f, 0.29803923f, 0.59607846f);

                    title.text = Localization.Get("COMPETITIONCHAMPION");

                    category.text = Localization.Get(SelectedCompetition(Blackboard.Instance.slot.SelectedLeague));

                    string imgPath = "Prefabs/Menu/Winner-Ball";
                    resultImage.sprite = (Sprite) Resources.Load(imgPath, typeof(Sprite));
                    Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Money, prize, CurrencyContext.NoIAP);
                    Singleton<SingletonAnalyticsManager>.Instance.ResourceWinLeague(SingletonAnalyticsManager.resourceCurrency.mainCurrency, prize);
                    facebook.SetActive(false);
                    Singleton<SoundManager>.Instance.playSfx("Jingle_Win");
                    particleGameObject.SetActive(true);
                    InitConfeti();
                    PlayConfetiIfSupported();
                    emblem.sprite = Resources.Load <Sprite>(Blackboard.Instance.slot.CurrentLeague.PlayerTeam.EmblemRound.ResourcePath);
                    championArc.SetActive(true);
                    for (var i = 0; i < 4; i++)
                    {
                        Invoke("ActivateLightCannons", (0.4f * (i+1)));
                    }
                    // Flags the selected league entry as won before the save below.
                    MarkCurrentCompetitionAsWon(Competition.League);
                    Singleton<SingletonAnalyticsManager>.Instance.DesignLeagueWin();
                }
                else
                {
                    title.color = new Color(0.17254902f, 0.17254902f, 0.17254902f);
                    title.text = Localization.Get("LOSE");

                    category.text = Localization.Get(SelectedCompetition(Blackboard.Instance.slot.SelectedLeague));

                    string imgPath = "Prefabs/Menu/Loser-Ball";
                    resultImage.sprite = (Sprite) Resources.Load(imgPath, typeof(Sprite));
                    Destroy(aura);
                    facebook.SetActive(false);
                    Singleton<SoundManager>.Instance.playSfx("Jingle_Lose");
                    particleGameObject.SetActive(false);
                    championArc.SetActive(false);
                    championLightCannon1.SetActive(false);
                    championLightCannon2.SetActive(false);
                    championLightCannon3.SetActive(false);
                    championLightCannon4.SetActive(false);
                    emblem.sprite =  Resources.Load<Sprite>(Blackboard.Instance.slot.CurrentLeague.PlayerTeam.EmblemRound.ResourcePath);
                    Singleton<SingletonAnalyticsManager>.Instance.DesignLeagueLose();
                }
            }

            this.prizePanelLoaded = true;
            Blackboard.Instance.slot.CurrentLeague.Active = false;
            Blackboard.Instance.Save(1);
        }
    }

    /// <summary>
    /// Public, so it can run more than once. It sets the slot's prize-owed flag for whichever
    /// competition has ended and then processes it. If the league result is handled first,
    /// prizePanelLoaded makes the tournament refresh return, so an instance shows at most one
    /// result.
    /// </summary>
    public void ViewWillAppear()
    {
        if(LeagueEnded())
        {
            Blackboard.Instance.slot.LeagueEndedAndPrizeNotReceived = true;
            RefreshIfTheLeagueHasFinished();
        }

        if(TournamentEnded())
        {
            Blackboard.Instance.slot.TournamentEndedAndPrizeNotReceived = true;
            RefreshIfTheTournamentHasFinished();
        }
    }

    private bool LeagueEnded()
    {
        // The league counts as ended only when CurrentStage equals Stages.Count, which is one past
        // the last stage index.
        return Blackboard.Instance.slot.CurrentLeague.Active && (Blackboard.Instance.slot.CurrentLeague.CurrentStage == Blackboard.Instance.slot.CurrentLeague.Stages.Count);
    }

    private bool TournamentEnded()
    {
        return Blackboard.Instance.slot.CurrentTournament.Active && Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended;
    }
    
    private void PlayRandomWinAnimation()
    {
        // Integer Random.Range excludes the upper bound, so index is 1 to 6, and D2 pads it to
        // give states Playerstandar_win01 to Playerstandar_win06.
        int index = UnityEngine.Random.Range(1, 7);
        playerAnimator.Play("Base Layer.Playerstandar_win" + index.ToString("D2"));
    }

    private void PlayRandomLoseAnimation()
    {
        // Index is 1 to 3, giving states Playerstandar_loser01 to Playerstandar_loser03.
        int index = UnityEngine.Random.Range(1, 4);
        playerAnimator.Play("Base Layer.Playerstandar_loser" + index.ToString("D2"));
    }
    
    /// <summary>
    /// Decides win or lose with the same tests as the update methods; any other game mode plays
    /// nothing.
    /// </summary>
    private void PlayWinOrLoseAnimationForMode(Blackboard.GameMode gameMode)
    {
        if(gameMode == Blackboard.GameMode.League)
        {
            if(Blackboard.Instance.slot.CurrentLeague.PlayerTeam == Blackboard.Instance.slot.CurrentLeague.GetClasificationOrder()[0])
            {
                PlayRandomWinAnimation();
            }
            else
            {
                PlayRandomLoseAnimation();
            }
        }
        else if(gameMode == Blackboard.GameMode.Tournament)
        {
            if(Blackboard.Instance.slot.CurrentTournament.GetWinner() == Blackboard.Instance.slot.CurrentTournament.PlayerTeam)
            {
                PlayRandomWinAnimation();
            }
            else
            {
                PlayRandomLoseAnimation();
            }
        }
    }

    /// <summary>
    /// When the game mode matches a competition whose prize is flagged as owed, this replays a
    /// result animation and deactivates that competition. Every call sends an analytics save event
    /// and then saves the slot.
    /// </summary>
    public void ViewDidAppear()
    {
        if(TheUserIsReceivingTheLeaguePrize())
        {
            PlayWinOrLoseAnimationForMode(Blackboard.Instance.gameMode);
            Blackboard.Instance.slot.CurrentLeague.Active = false;
        }
        else if(TheUserIsReceivingTheTournamentPrize())
        {
            PlayWinOrLoseAnimationForMode(Blackboard.Instance.gameMode);
            Blackboard.Instance.slot.CurrentTournament.Active = false;
        }
        Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("PrizePanel");
        Blackboard.Instance.Save(1);
    }

    private bool TheUserIsReceivingTheLeaguePrize()
    {
        return Blackboard.Instance.gameMode == Blackboard.GameMode.League && Blackboard.Instance.slot.LeagueEndedAndPrizeNotReceived;
    }

    private bool TheUserIsReceivingTheTournamentPrize()
    {
        return Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament && Blackboard.Instance.slot.TournamentEndedAndPrizeNotReceived;
    }

    private void AuthCallback(ILoginResult result)
    {
        // Posts only when the SDK reports a logged-in user; otherwise it just logs.
        if (FB.IsLoggedIn)
        {
            Debug.Log("FB: Posting in PrizePanel...");
            postLinkToFacebook();
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }

    public void ShareByFacebook()
    {
        // Hides the share button first, then runs FacebookHelper.FBLogged with postLinkToFacebook
        // as the callback.
        facebook.SetActive(false);
        Singleton<SoundManager>.Instance.playSfx("FX_Menu_Button");
        //  We cannot use directly this library without linking to a facebook's account
       StartCoroutine(FacebookHelper.FBLogged(postLinkToFacebook));
    }

    private void ShareByFacebookCallback(IShareResult response)
    {
        // The button is hidden only when the share had no error and the raw result does not
        // contain cancelled.
        if(response.Error == null && !response.RawResult.Contains("cancelled"))
        {
            facebook.SetActive(false);
        }
    }

    private void postLinkToFacebook()
    {
        Singleton<SingletonAnalyticsManager>.Instance.DesignFacebookShare("Prize");
        // The capture runs as a coroutine because it has to wait for the frame to finish
        // rendering.
        StartCoroutine(TakeScreenshot());
    }

    private IEnumerator TakeScreenshot()
    {
        // ReadPixels reads the current render target, so waiting for the end of the frame ensures
        // the whole UI has been drawn first.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        // The texture is full-screen RGB24 with no mipmaps, and it is destroyed right after being
        // encoded to PNG.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        byte[] screenshot = tex.EncodeToPNG();
        Destroy(tex);

        // The PNG bytes and facebookText are packed into the form as the image and message fields.
        var wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", screenshot, "headSoccer.png");
        wwwForm.AddField("message", facebookText);

        facebook.SetActive(false);
    }

    /// <summary>
    /// Writes won on the entry at the selected index, so SelectedLeague or SelectedTournament must
    /// be a valid index into its list.
    /// </summary>
    private void MarkCurrentCompetitionAsWon(Competition type)
    {
        if(type == Competition.League)
        {
            Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].won = true;
        }
        else if(type == Competition.Tournament)
        {
            Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].won = true;
        }
    }

    /// <summary>
    /// Maps a competition index from 0 to 8 to a localization key, for leagues and tournaments
    /// alike; any other index falls back to Head Soccer.
    /// </summary>
    private string SelectedCompetition(int competition)
    {
        switch (competition)
        {
            case 0:
                return "Newbie";
            case 1:
                return "Amateur";
            case 2:
                return "Rookie";
            case 3:
                return "Professional";
            case 4:
                return "Master";
            case 5:
                return "Champion";
            case 6:
                return "All-Star";
            case 7:
                return "Legend";
            case 8:
                return "World";
            default:
                return "Head Soccer";
        }
    }

    public void GoToNext()
    {
        // Always returns to the main window.
        WindowManager.Instance.NavigateTo(WindowId.Main);
    }
    
    /// <summary>
    /// Chooses which list MarkCurrentCompetitionAsWon writes to.
    /// </summary>
    enum Competition
    {
        League,
        Tournament
    }
}
