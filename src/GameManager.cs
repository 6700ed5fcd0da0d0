/*
 * Runs one match scene from setup to the final result. Awake and Start set the stadium, the
 * weather and the two players, and Update then branches on gameState: while Running, Run drives
 * the clock, fouls, power-up phases and sudden death through matchState. Goals, fouls and
 * sudden-death banners report back through ScoreGoal and the TweenDidDisappear handlers, which
 * return play to Playing via KickOff. When time runs out, the match goes to sudden death, offers
 * injury time, or ends; End simulates competitions and starts coroutines that post results, update
 * challenges and achievements, and load the next scene. Mode and saved progress are read from and
 * written to the Blackboard singleton, and matchGuiConfigurator must be set before Start or the
 * timer uses it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System.Linq;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using ElmeNex;
using ElmeNex.Core.Utils;
using ElmeNex.HeadSoccer.Social.Gaming;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms.GameCenter;
using DebugTools;
using UnityEngine.EventSystems;

/// <summary>
/// A single scene-level instance, reached by other code through the singleton accessor, which the
/// class also uses on itself in ScoreGoal and ExitByButton.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    #region VARIABLES
    
    #region FIELDS

    public bool testMode = false;
    /// <summary>
    /// Set when the user quits from the pause menu. Update then skips the injury-time offer, and
    /// TeamChallengeMatchEnded skips the lost popup.
    /// </summary>
    public bool exitByButton = false;

    /// <summary>
    /// Top-level game flow read by Update every frame. Running hands control to Run, Over handles
    /// the end of the match, Paused and Frozen stop time.
    /// </summary>
    public Game gameState = Game.Running;
    public bool matchEnded;
    /// <summary>
    /// Phase inside a running match. Run and Timer only advance the clock in Playing, Goal, Foul,
    /// PowerUp or SuddenDeath.
    /// </summary>
    public MatchEnum matchState = MatchEnum.WaitingToStart;
    public PowerUpStates userPowerUpState = PowerUpStates.Ended;
    public PowerUpStates cpuPowerUpState = PowerUpStates.Ended;
    /// <summary>
    /// matchState as it was at the end of the previous Update. Run compares it with the current
    /// state to spot the single frame where Starting turns into Playing.
    /// </summary>
    private MatchEnum previousMatchState;

    public ParticleSystem goalParticles;
    public ParticleSystem suddenDeathParticles;
    public ParticleSystem foulParticles;

    public ParticleSystem particleRain;
    public ParticleSystem particleRainDrop;
    public ParticleSystem particleSnow;
    public ParticleSystem particleSnowDrop;

    public GameObject particleFlashesGameObject;
    ParticleSystem[] flashesParticleSystems;
    /// <summary>
    /// Counters for the flash and flag particle arrays. The shown code never changes them.
    /// </summary>
    int initialFlashes = 0;
    int numFlashes = 0;

    [SerializeField] GameObject PromoImage;

    public GameObject particleFlagsGameObject;
    ParticleSystem[] flagsParticleSystems;
    int initialFlags = 0;
    int numFlags = 0;

    /// <summary>
    /// Cleared by FoulDetected. These flags are shared with other components through their public
    /// access.
    /// </summary>
    public bool rightPlayerInsideTheLeftGoal = false;
    public bool leftPlayerInsideTheRightGoal = false;

    /// <summary>
    /// Per-match facts read by CheckChallenges and passed to the division statistics in MatchEnded.
    /// </summary>
    public bool PowerUpUsedInMatch = false;
    public bool OnlyGoalsInRivalFieldInMatch = false;
    public bool SprintUsedInMatch = false;

    //Environment
    bool itsRaining = false;
    /// <summary>
    /// itsRaining and itsSnowing record that the weather has started. After that, UpdateWeather
    /// keeps the matching particle systems playing.
    /// </summary>
    bool itsSnowing = false;

    //Score
    public uint userScore = 0;
    public uint cpuScore = 0;

    //Timer
    public int timeLeft = 60;
    /// <summary>
    /// Length of the current period in seconds. RestartMatch sets it to 60 and StartInjuryTime to
    /// 30, and Timer divides by it to scale the timer bar.
    /// </summary>
    int originalTimeLeft;
    /// <summary>
    /// Scaled seconds gathered since the last whole-second tick. Timer removes one second from
    /// timeLeft each time this goes past 1.
    /// </summary>
    float elapsedTime = 0;

    //Ambience sounds
    AmbienceSounds currentAmbienceSound = AmbienceSounds.None;

    /// <summary>
    /// The order matters: PlayAmbienceSound picks a random index below None, so None must stay last
    /// and is never chosen.
    /// </summary>
    enum AmbienceSounds
    {
        Batukada1,
        Batukada2,
        Carixola,
        Pitos,
        Vuvuzelas,
        None
    }
    
    /// <summary>
    /// Set once the next scene or the tutorial close-out has been triggered. MatchEnded skips its
    /// scene change while it is set, and Run clears it and puts matchState back to Starting.
    /// </summary>
    bool gameOverLoaded = false;
    bool pauseLoaded = false;
    /// <summary>
    /// Makes sure SuddenDeathDidStart's particles and banner fire only on the first sudden-death
    /// frame.
    /// </summary>
    bool suddedDeathLoaded = false;
    
    
    //Players
    public GameObject leftPlayer, rightPlayer;

    //Players Static reference
    Vector2 leftPlayerPosition, rightPlayerPosition;
    /// <summary>
    /// Holds either "left" or "right" and is set in Start. ScoreGoal uses it to decide which side's
    /// score label and goal side a goal belongs to.
    /// </summary>
    string cpuPosition;

    //Players Static reference
    public AI cpuPlayerAI;
    public PlayerController playerUserController;

    /// <summary>
    /// A value of -1 means no weather is planned. Otherwise the weather starts once timeLeft falls
    /// below this number.
    /// </summary>
    public int secondsToTheRainToStart = -1;
    public int secondsToTheSnowToStart = -1;

    //Goals
    public GameObject rightGoal, leftGoal;
    /// <summary>
    /// Passed into the division match statistics and checked by challenge 4.
    /// </summary>
    public bool onlyGoalsByKicking = true;

    //BALL
    GameObject ball;
    BallController ballController;
    Rigidbody2D ballRigidbody;

    /// <summary>
    /// Never assigned in the shown code.
    /// </summary>
    float timeWhenTheGameWasFrozen;

    SpriteRenderer background;

    /// <summary>
    /// Stops PlayStartWhisleAndStartTheMatch from starting the whistle and StartTheMatch more than
    /// once.
    /// </summary>
    bool playingStartWhisle = false;
    /// <summary>
    /// Makes sure PlayStopWhisle plays the end whistle only once until RestartMatch clears it.
    /// </summary>
    bool playingStopWhisle = false;

    /// <summary>
    /// Keeps SimulateCompetitionIfNeeded from simulating the same tournament or league round twice
    /// in one match.
    /// </summary>
    bool tournamentSimulated = false;
    bool leagueSimulated = false;

    /// <summary>
    /// Counts timer ticks in which foul conditions held. CheckFoul calls a foul only once this
    /// reaches timeToMakeFoul.
    /// </summary>
    int foulTimeCounter = 0;
    /// <summary>
    /// With the default 3, the counter climbs 1, 2, 3 over three ticks, and the fourth tick in a
    /// row that still meets the condition calls the foul.
    /// </summary>
    public int timeToMakeFoul = 3;
    /// <summary>
    /// Cleared by KickOff. Other components may set it through its public access.
    /// </summary>
    public bool kickOffCalled = false;

    public bool suddenDeathStarted = false;
    /// <summary>
    /// Set when the clock runs out during a goal celebration. KickOff then leaves matchState alone,
    /// and GoalTweenDidDisappear moves into sudden death instead of a normal kick-off.
    /// </summary>
    public bool suddenDeathWhenGoal = false;

    /// <summary>
    /// Toggled by FoulTweenDidDisappear, so only every second call there triggers a kick-off unless
    /// FoulDetected set it first.
    /// </summary>
    bool foulDetected = false;

    /// <summary>
    /// Seconds on the clock when StartInjuryTime grants extra time.
    /// </summary>
    int injuryTimeLength = 30;

    /// <summary>
    /// Set when injury time is offered, so Update does not offer it again while the flag stays set.
    /// </summary>
    bool retryVideoShown = false;

    /// <summary>
    /// Real-time seconds the Pause coroutine keeps the game in Frozen before it resumes play and
    /// starts any pending power-ups.
    /// </summary>
    float maxTimeTheGameCanBeFrozen = 1f;

    /// <summary>
    /// Never read or written by this class.
    /// </summary>
    public bool inCountdown;

    /// <summary>
    /// Once set, PauseWillLoad does nothing on later calls.
    /// </summary>
    bool pauseHandled;

    [Space(10f)]
    [Header("Chance for the AI to defend the kick off (Division mode only)")]
    public int BronzeDivisionChance;
    public int SilverDivisionChance;
    public int GoldDivisionChance;

    /// <summary>
    /// TutorialCompletedPopupShown and RewardPopupShown are set from outside.
    /// CloseTutorialPrizePopup and MatchEnded wait on them before moving on.
    /// </summary>
    public bool TutorialCompletedPopupShown;
    public bool RewardPopupShown;

    #endregion FIELDS

    #region TEAM CHALLENGE

    public string selectedTeam;
    public int selectedPlayerId;

    #endregion TEAM CHALLENGE

    #region GOAL

    /// <summary>
    /// Side of the last goal, written by ScoreGoal through LastGoalSide. KickOff passes it to the
    /// ball reset.
    /// </summary>
    GoalController.GoalSides goalSide = GoalController.GoalSides.None;

    #endregion GOAL

    #region UI

    [SerializeField] GameObject goalEffect;
    [SerializeField] GameObject foulEffect;
    [SerializeField] GameObject suddenDeathEffect;
    
    [SerializeField] RawImage goalImage;
    [SerializeField] RawImage foulImage;
    [SerializeField] RawImage suddenDeathImage;
    
    public MatchGUIConfigurator matchGuiConfigurator;

    #endregion UI

    #region TUTORIAL

    public TutorialManager TutorialManager;
    /// <summary>
    /// Set when the tutorial retry popup has been started, so Update does not start it again each
    /// frame while the game is over. RestartMatch clears it.
    /// </summary>
    private bool _tutorialRetryPopupLoaded;

    #endregion TUTORIAL

    #endregion VARIABLES

    /////////////////////////////////////////////////
    
    #region FUNCTIONS

    #region EXTERNAL FUNCTIONS

    private void Awake()
    {
        // Runs before Start, so the stadium sprite and the weather plan are ready before the first
        // frame.
        SetBackground();

        LoadPromoImage();

        // On devices without high quality, the weather particle components are destroyed and no
        // weather is planned. Otherwise the weather is rolled now and started later by
        // UpdateWeather.
        if (!ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.deviceSupportsHighQuality)
        {
            GameObject.Destroy(particleRain);
            GameObject.Destroy(particleRainDrop);
            GameObject.Destroy(particleSnow);
            GameObject.Destroy(particleSnowDrop);
        }
        else
        {
            ChooseBetweenRainOrSnow();
        }
        
        // Clears leftover team-challenge scores before play begins.
        InitTeamChallenge();

        goalImage.texture = Localization.LoadLocalizedImage("Match.Goal");
        foulImage.texture = Localization.LoadLocalizedImage("Match.Foul");
        suddenDeathImage.texture = Localization.LoadLocalizedImage("Match.SuddenDeath");
    }

    /// <summary>
    /// Creates a promo object from a Resources path held on the Blackboard. It stops early when a
    /// loaded server config turns the feature off, when the path is empty, or when nothing loads at
    /// that path. It goes ahead when no config is loaded.
    /// </summary>
    private void LoadPromoImage()
    {
        if (ElmeNex.Core.Utils.Singleton<Blackboard>.IsInstanceValid && ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.config != null 
                                                                  && ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.config.serverDataSave != null)
        {
            if (!ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.config.serverDataSave.EnableHeroesButton)
            {
                return;
            }
        }
        if(string.IsNullOrEmpty(ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.PromoImagePath))
            return;
        
        var resource = Resources.Load(ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.PromoImagePath);
        if(resource == null)
            return;
        
        // Replaces whatever the serialized field held with the new instance. The result is null if
        // the loaded asset is not a GameObject.
        PromoImage = Instantiate(resource) as GameObject;
    }
    
    /// <summary>
    /// Takes the MatchGUIConfigurator from the current window and fills in team and player names
    /// from the Blackboard's user and opponent players.
    /// </summary>
    public void GetWindowViewConfigurator()
    {
        matchGuiConfigurator = 
            ElmeNex.Core.Utils.Singleton<WindowManager>.Instance.CurrentWindow.WindowViewConfigurator as MatchGUIConfigurator;

        if (matchGuiConfigurator == null)
        {
            Debugger.LogError("MatchGUIWindowConfigurator not found.");
        }
        
        matchGuiConfigurator.SetLeftTeam();
        matchGuiConfigurator.SetRightTeam();
        
        matchGuiConfigurator.SetLeftPlayerName(ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.UserPlayer.Name);
        matchGuiConfigurator.SetRightPlayerName(ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.OpponentPlayer.Name);
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// In team-challenge mode, prepares the stored scores for the match about to be played, with -1
    /// meaning no result. Before the first match, match 1's score is also cleared when match 2
    /// already has a result, so a new run starts clean. Before the second match, only match 2 is
    /// cleared. TeamChallengeWon is reset in every case.
    /// </summary>
    public void InitTeamChallenge()
    {
        if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
        {
            switch (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.ChallengeMatchesPlayed)
            {
                case 0:
                    if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch2PlayerScore != -1) 
                    {
                        ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch1PlayerScore = -1;
                        ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch1CpuScore = -1;
                    }

                    ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch2PlayerScore = -1;
                    ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch2CpuScore = -1;
                    break;
                case 1:
                    ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch2PlayerScore = -1;
                    ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch2CpuScore = -1;
                    break;
                default:
                    Debugger.LogWarning("Invalid Blackboard.Instance.challengeMatchesPlayed value: " + ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.ChallengeMatchesPlayed);
                    break;
            }
            ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.TeamChallengeWon = false;
        }
    }

    /// <summary>
    /// Takes back the count TeamChallengeMatchEnded added, so a replay counts as the same match.
    /// </summary>
    public void RestartTeamChallengeMatch()
    {
        ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.ChallengeMatchesPlayed--;
    }

    /// <summary>
    /// Finds any missing rain or snow system by its scene object name and stops all four, so
    /// weather appears only after UpdateWeather or StartRain starts it.
    /// </summary>
    void LoadEnvironmentParticles()
    {
        if (particleRain == null)
        {
            particleRain = GameObject.Find("Particlerain").GetComponent<ParticleSystem>();
        }

        if (particleRainDrop == null)
        {
            particleRainDrop = GameObject.Find("Particleraindrop").GetComponent<ParticleSystem>();
        }

        if (particleRain != null)
        {
            particleRain.Stop();
        }

        if (particleRainDrop != null)
        {
            particleRainDrop.Stop();
        }

        if (particleSnow == null)
        {
            particleSnow = GameObject.Find("ParticleSnow").GetComponent<ParticleSystem>();
        }

        if (particleSnowDrop == null)
        {
            particleSnowDrop = GameObject.Find("ParticleSnowdrop").GetComponent<ParticleSystem>();
        }

        if (particleSnow != null)
        {
            particleSnow.Stop();
        }

        if (particleSnowDrop != null)
        {
            particleSnowDrop.Stop();
        }

        if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
        {
            return;
        }
    }

    void ManageFlags()
    {
    }

    void ManageFlashes()
    {
    }

    /// <summary>
    /// Rolls a number from 0 to 99 after reseeding from a range roll. In December, January or
    /// February, below 30 means snow and 30–49 means rain. In other months, below 40 means rain.
    /// Anything else gives no weather.
    /// </summary>
    void ChooseBetweenRainOrSnow()
    {
        UnityEngine.Random.seed = UnityEngine.Random.Range(0, 101);
        int randomWeatherNumber = (int)(UnityEngine.Random.value * 100);

        if (ItsDecemberJanuaryOrFebruary()) //Is cold, so rain or snow
        {
            if (randomWeatherNumber < 30) // 30 % snow
            {
                ManageSnow();
            }
            else if (randomWeatherNumber < 50) // 20 % rain
            {
                ManageRain();
            }
            else
            {
                // Good weather 50 % 
            }
        }
        else
        {
            if (randomWeatherNumber < 40) // 40 % rain
            {
                ManageRain();
            }
            else
            {
                //Good weather 60 %
            }
        }
    }

    bool ItsDecemberJanuaryOrFebruary()
    {
        return DateTime.Today.Month == 12 || DateTime.Today.Month == 1 || DateTime.Today.Month == 2;
    }

    public void SetBackground()
    {
        background = GameObject.Find("Background").GetComponent<SpriteRenderer>();
        background.sprite = ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.selectedStadiumSprite;
    }

    /// <summary>
    /// Chooses when the rain starts. A roll r of 0–100 that is 35 or less gives 60 − r. For
    /// example, r = 20 gives 40, so rain starts once timeLeft drops below 40. Higher rolls give 59,
    /// so it starts almost right away.
    /// </summary>
    void ManageRain()
    {
        int randomWeatherNumber = UnityEngine.Random.Range(0, 101);
        if (randomWeatherNumber <= 35)
        {
            secondsToTheRainToStart = 60 - randomWeatherNumber;
        }
        else
        {
            secondsToTheRainToStart = 59;
        }
        Debugger.LogDebug("Starting rain in second " + secondsToTheRainToStart);
    }

    /// <summary>
    /// Same timing rule as ManageRain, but it reseeds first and rolls 0–99. For example, a roll of
    /// 35 gives 25 seconds before snow.
    /// </summary>
    void ManageSnow()
    {
        UnityEngine.Random.seed = UnityEngine.Random.Range(0, 101);
        int randomWeatherNumber = (int)(UnityEngine.Random.value * 100);
        if (randomWeatherNumber <= 35)
        {
            secondsToTheSnowToStart = 60 - randomWeatherNumber;
        }
        else
        {
            secondsToTheSnowToStart = 59;
        }
        Debugger.LogDebug("Starting snow in second " + secondsToTheSnowToStart);
    }

    /// <summary>
    /// Runs once per timer tick. Rain is checked before snow, and snow is only considered while
    /// rain is not waiting to start. The rest keeps each particle system in step with its flag,
    /// restarting stopped systems or stopping running ones.
    /// </summary>
    void UpdateWeather()
    {
        if (gameState == Game.Running)
        {
            if (!itsRaining && secondsToTheRainToStart != -1)
            {
                if (timeLeft < secondsToTheRainToStart)
                {
                    StartRain();
                }
            }
            else if (!itsSnowing && secondsToTheSnowToStart != -1)
            {
                if (timeLeft < secondsToTheSnowToStart)
                {
                    StartSnow();
                }
            }
        }

        if (itsRaining)
        {
            if (particleRain != null)
            {
                if (particleRain.isStopped)
                {
                    particleRain.Play();
                    particleRainDrop.Play();
                }
            }
        }
        else if (!itsRaining)
        {
            if (particleRain != null)
            {
                if (particleRain.isPlaying)
                {
                    particleRain.Stop();
                    particleRainDrop.Stop();
                }
            }
        }

        if (itsSnowing)
        {
            if (particleSnow != null)
            {
                if (particleSnow.isStopped)
                {
                    particleSnow.Play();
                    particleSnowDrop.Play();
                }
            }
        }
        else if (!itsSnowing)
        {
            if (particleSnow != null)
            {
                if (particleSnow.isPlaying)
                {
                    particleSnow.Stop();
                    particleSnowDrop.Stop();
                }
            }
        }
    }

    /// <summary>
    /// Sets the flag before the checks, so UpdateWeather still restarts the particles later even if
    /// they were already playing here. The rain sound starts 0.7 seconds after the particles.
    /// </summary>
    void StartRain()
    {
        itsRaining = true;

        if (particleRain != null && particleRain.isStopped)
        {
            particleRain.Play();
            particleRainDrop.Play();
            Invoke("PlayRainSound", 0.7f);
        }
        else
        {
            Debugger.LogDebug("It's raining already.");
        }
    }

    void StartSnow()
    {
        itsSnowing = true;

        if (particleSnow != null && particleSnow.isStopped)
        {
            particleSnow.Play();
            particleSnowDrop.Play();
        }
        else
        {
            Debugger.LogDebug("It's snowing already.");
        }
    }

    void PlayRainSound()
    {
        Singleton<SoundManager>.Instance.playSfx("FX_Rain",true);
    }

    /// <summary>
    /// Starting makes the next Run call MatchWillStart, which blows the start whistle.
    /// </summary>
    public void BeginTheStartingProcess()
    {
        gameState = Game.Running;
        matchState = MatchEnum.Starting;
    }

    public void DisableBall()
    {
        ball.SetActive(false);
    }

    public void EnableBall()
    {
        ball.SetActive(true);
        // The ball must be dynamic again, because it is kinematic while play has not started.
        ballRigidbody.isKinematic = false;
    }

    public void ResetBall()
    {
        ballController.ResetBall(GoalController.GoalSides.None);
    }

    /// <summary>
    /// Starts the recording and the looping crowd and ambience sounds. It then finds the ball and
    /// the two players by tag and assigns the left and right sides from the AI's position. Those
    /// spawn positions are stored for ResetGame.
    /// </summary>
    void Start()
    {
        SingletonEngagementManager.Instance.EveryplayStartRecording();

        PlayCrowdSound();
        PlayAmbienceSound();

        // The match stays idle until something calls BeginTheStartingProcess.
        gameState = Game.WaitingToStart;
        matchState = MatchEnum.WaitingToStart;

        //GET COMPONENTS

        originalTimeLeft = timeLeft;

        ball = GameObject.FindGameObjectWithTag("Ball");
        ballController = ball.GetComponent<BallController>();
        ballRigidbody = ball.GetComponent<Rigidbody2D>();

        GameObject cpu = GameObject.FindGameObjectWithTag("Enemy");
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        cpuPlayerAI = cpu.GetComponent<AI>();
        playerUserController = player.GetComponent<PlayerController>();

        if (cpuPlayerAI.playerPosition == AI.Position.Left)
        {
            leftPlayer = cpu;
            cpuPosition = "left";
            rightPlayer = player;
        }
        else
        {
            leftPlayer = player;
            rightPlayer = cpu;
            cpuPosition = "right";
        }

        leftPlayerPosition = leftPlayer.transform.position;
        rightPlayerPosition = rightPlayer.transform.position;
        
        //GET PARTICLE SYSTEMS
        goalParticles = GameObject.Find("ParticleGoal").GetComponent<ParticleSystem>();
        suddenDeathParticles = GameObject.Find("ParticleSuddenDeath").GetComponent<ParticleSystem>();
        foulParticles = GameObject.Find("ParticleFoul").GetComponent<ParticleSystem>();

        // The flashes and flags are scheduled 0.5 seconds later, as well as being called from
        // StartTheMatch and Timer.
        if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.deviceSupportsHighQuality)
        {
            LoadEnvironmentParticles();

            Invoke("ManageFlashes", 0.5f);
            Invoke("ManageFlags", 0.5f);
        }
        
        InitGamepadControllers();

        // Tries to hand the player controller to the match window right away. The coroutine keeps
        // retrying once per frame until the window is available.
        SetControllers();
        StartCoroutine(SetControllersAsync());

        // The tutorial is played against no opponent, so the right player is turned off.
        if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tutorial)
        {
            rightPlayer.SetActive(false);
        }
    }

    /// <summary>
    /// Calls SetControllers once per frame until it succeeds, so the match window can open after
    /// Start.
    /// </summary>
    private IEnumerator SetControllersAsync()
    {
        while (!controllersSetted)
        {
            SetControllers();
            yield return null;
        }
    }

    /// <summary>
    /// Sets the controllers to the CurrentWindow
    /// </summary>
    private void SetControllers()
    {
        var matchGUI =
            ElmeNex.Core.Utils.Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic as MatchGUI;
        
        if (matchGUI != null)
        {
            matchGUI.SetPlayerController(playerUserController);
            controllersSetted = true;
        }
    }

    /// <summary>
    /// Called 0.5 seconds after the start whistle. In tutorial mode it hands control to the
    /// tutorial prefab and never enters Playing. Otherwise the ball becomes dynamic, play begins,
    /// and start-of-match analytics are sent.
    /// </summary>
    public void StartTheMatch()
    {
        if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tutorial)
        {
            LaunchGameplayTutorial();
            return;
        }
        
        matchEnded = false;

        matchState = MatchEnum.Playing;

        ballRigidbody.isKinematic = false;

        if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.deviceSupportsHighQuality)
        {
            ManageFlashes();
            ManageFlags();
        }

        SingletonEngagementManager.Instance.EveryplayCreateThumbnail();

        ElmeNex.Core.Utils.Singleton<SingletonAnalyticsManager>.Instance.DesignStartGame();
        ElmeNex.Core.Utils.Singleton<SingletonAnalyticsManager>.Instance.ProgressionStartMatch();
    }

    /// <summary>
    /// Creates the gameplay tutorial prefab only once, because a TutorialManager that is already
    /// set ends the method early. After Init, finishing the tutorial marks TutorialCompleted in the
    /// save slot, which MatchEnded checks to show the reward popup.
    /// </summary>
    void LaunchGameplayTutorial()
    {
        if (TutorialManager!=null )
            return;
        
        var tutorial = Resources.Load("FTUEGameplay");
        Singleton<SoundManager>.Instance.playMusic("Music_Menu");
        if (tutorial != null)
        {
            var instancedTutorial = Instantiate(tutorial) as GameObject;
            if (instancedTutorial == null)
            {
                return;
            }
            
            TutorialManager = 
                instancedTutorial.GetComponent<TutorialManager>();
            
            if (TutorialManager == null)
            {
                return;
            }
                
            // Makes sure the tutorial runs at normal speed even if an earlier pause left time
            // stopped.
            Time.timeScale = 1f;
            TutorialManager.Init();
            TutorialManager.TutorialCompleted 
                += () =>
                {
                    Debugger.LogInfo(string.Format("Tutorial named {0} completed.", tutorial.name));
                    ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.TutorialCompleted = true;
                };
        }
    }

    /// <summary>
    /// Waits until the reward popup has been shown, opens the tutorial-completed info popup, and
    /// waits until that is closed too. It then stops the sounds and loads the loader scene.
    /// gameOverLoaded stops Run from also handling the end of the match.
    /// </summary>
    private IEnumerator CloseTutorialPrizePopup()
    {
        if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode != Blackboard.GameMode.Tutorial)
        {
            yield return null;
        }

        yield return new WaitUntil(() => RewardPopupShown);
        var windowViewConfiguration = new WindowViewConfiguration(WindowContext.FTUETutorialCompleted, new List<object>
        {
            Localization.Get("FTUE_POPUP_END_TEXT"),
            Localization.Get("FTUE_POPUP_END_BUTTON"),
            Localization.Get("FTUE_POPUP_END_TITLE"),
        });
        ElmeNex.Core.Utils.Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopupTitle, windowViewConfiguration);

        //Wait until the user closes the prize popup manually
        yield return new WaitUntil(() => TutorialCompletedPopupShown);
        
        StopSounds();
        ChangeScene();
        gameOverLoaded = true;
    }
    
    /// <summary>
    /// Only switches to Paused, and PauseWillLoad then stops time. A second press while paused
    /// clears pauseLoaded.
    /// </summary>
    public void PauseButtonPressed()
    {
        if (gameState == Game.Running)
        {
            gameState = Game.Paused;
            SingletonEngagementManager.Instance.EveryplayPauseRecording();
        }
        else if (gameState == Game.Paused && pauseLoaded)
        {
            pauseLoaded = false;
        }
    }

    /// <summary>
    /// Pauses only during an active match, not while waiting, starting or ended. It stops time and
    /// opens the pause popup, and UnPauseGamePlay reverses it.
    /// </summary>
    public void PauseGamePlay()
    {
        if (gameState == Game.Running && (gameState == Game.Running && matchState != MatchEnum.WaitingToStart && matchState != MatchEnum.Starting && matchState != MatchEnum.Ended) )
        {
            gameState = Game.Paused;
            SingletonEngagementManager.Instance.EveryplayPauseRecording();

            if (Time.timeScale != 0)
            {
                Time.timeScale = 0;
            }

            ElmeNex.Core.Utils.Singleton<WindowManager>.Instance
                .NavigateTo(WindowId.PausePopup, null);
        }
    }
    
    public void UnPauseGamePlay()
    {
        if (gameState == Game.Paused)
        {
            gameState = Game.Running;
            SingletonEngagementManager.Instance.EveryplayResumeRecording();
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Treats quitting as a loss by setting the scores to 0–10 and gameState to Over. Because
    /// exitByButton is set, Update goes straight to End instead of offering injury time. In team
    /// challenge, the stored results for this and any later match are wiped before the scene
    /// change, which is scheduled 3 seconds later.
    /// </summary>
    public void ExitByButton()
    {
        UnPauseGamePlay();
        
        ElmeNex.Core.Utils.Singleton<GameManager>.Instance.exitByButton = true;
        ElmeNex.Core.Utils.Singleton<GameManager>.Instance.gameState = GameManager.Game.Over;
        ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.sceneToLoad = Blackboard.Scene.Menu;
        ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.userScore = 0;
        ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.cpuScore = 10;

        ElmeNex.Core.Utils.Singleton<GameManager>.Instance.userScore = ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.userScore;
        ElmeNex.Core.Utils.Singleton<GameManager>.Instance.cpuScore = ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.cpuScore;

        if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
        {
            switch (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.ChallengeMatchesPlayed)
            {
                case 0:
                    ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch1PlayerScore = -1;
                    ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch1CpuScore = -1;
                    ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch2PlayerScore = -1;
                    ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch2CpuScore = -1;
                    break;
                case 1:
                    ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch2PlayerScore = -1;
                    ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch2CpuScore = -1;
                    break;
                default:
                    break;
            }
            
            //Not ideal, but will do as the closest simulation to the original
            Invoke("ChangeScene", 3);
        }
    }

    public void ChangeScene()
    {
        StopSounds();
        SceneManager.LoadScene("Loader Scene");
    }

    /// <summary>
    /// Runs every frame while gameState is Running. It brings time back to normal in active phases
    /// after a freeze, ends the power-up phase once both sides finish, and switches to sudden death
    /// when it applies. It then starts or confirms the match and advances the clock.
    /// </summary>
    void Run()
    {
        //TIME SCALE
        if (Time.timeScale != 1)
        {
            // Undoes the timeScale 0 set by Frozen once the Pause coroutine puts gameState back to
            // Running.
            if (matchState == MatchEnum.Playing || matchState == MatchEnum.PowerUp || matchState == MatchEnum.SuddenDeath || matchState == MatchEnum.Foul || matchState == MatchEnum.Goal)
            {
                Time.timeScale = 1;
            }
        }

        //NO MORE KICKS FOR THE POWER UP
        if(matchState == MatchEnum.PowerUp)
        {
            //TIMESKICKEDS
            if (playerUserController.timesKickedTheUser != 0)
                playerUserController.timesKickedTheUser = 0;

            if (cpuPlayerAI.timesKickedTheCPU != 0)
                cpuPlayerAI.timesKickedTheCPU = 0;

            if (userPowerUpState == PowerUpStates.Ended && cpuPowerUpState == PowerUpStates.Ended)
            {
                matchState = MatchEnum.Playing;
            }
        }

        //SUDDEN DEATH
        if (ActivateSuddenDeath())
        {
            // Sudden death does not cut into a goal celebration or a power-up. Once the
            // sudden-death banner has loaded, it is not switched on again.
            if (!suddedDeathLoaded && matchState != MatchEnum.Goal && matchState != MatchEnum.PowerUp)
            {
                matchState = MatchEnum.SuddenDeath;
            }
        }

        if (matchState == MatchEnum.Starting)
        {
            MatchWillStart();
        }
        else if (matchState == MatchEnum.Playing && previousMatchState == MatchEnum.Starting)
        {
            MatchDidStart();
        }

        // A loaded game over is used up here, and the state goes back to Starting instead of
        // running the timer.
        if (gameOverLoaded)
        {
            gameOverLoaded = false;
            matchState = MatchEnum.Starting;
        }
        else if (matchState == MatchEnum.Playing || matchState == MatchEnum.Goal || matchState == MatchEnum.Foul || matchState == MatchEnum.PowerUp || matchState == MatchEnum.SuddenDeath)
        {
            Timer();
        }
    }

    void SuddenDeathDidStart()
    {
        suddenDeathParticles.Play();
        suddenDeathEffect.SetActive(true);
    }

    void MatchDidStart()
    {
        playerUserController.ResetPlayer();
        cpuPlayerAI.ResetPlayer();
    }

    /// <summary>
    /// Clears the Blackboard's final scores to 0–0 so no result from an earlier match stays behind
    /// while this one plays.
    /// </summary>
    void MatchWillStart()
    {
        if (Time.timeScale != 1)
        {
            Time.timeScale = 1;
        }

        ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.FinalScores(0, 0);

        PlayStartWhisleAndStartTheMatch();
    }

    bool _stopCounter;

    /// <summary>
    /// StopCounter and StartCounter pause and resume the match clock, but only in tutorial mode,
    /// which Timer checks.
    /// </summary>
    public void StopCounter()
    {
        _stopCounter = true;
    }

    public void StartCounter()
    {
        _stopCounter = false;
    }
    
    /// <summary>
    /// Advances the match clock by whole seconds of scaled time. Each tick lowers timeLeft, checks
    /// fouls and weather, and recolours the time. When timeLeft is already 0 on a tick, the match
    /// either goes to sudden death or is over. In sudden death the clock stays still, and this only
    /// fires the one-time effect.
    /// </summary>
    void Timer()
    {
        if(ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.deviceSupportsHighQuality)
        {
            ManageFlashes();
            ManageFlags();
        }

        if (matchState == MatchEnum.SuddenDeath)
        {
            if (!suddedDeathLoaded)
            {
                suddedDeathLoaded = true;
                SuddenDeathDidStart();
            }

            // CheckFoul only counts in Playing, so here it resets the foul counter.
            CheckFoul();
            return;
        }
        else if (matchState == MatchEnum.Playing && userPowerUpState == PowerUpStates.Ended && cpuPowerUpState == PowerUpStates.Ended)
        {
            if (SingletonEngagementManager.Instance.thumbnailProcessStart)
            {
                Debugger.LogDebug("[GAMEMANAGER] - Thumbnail process ended.");
                SingletonEngagementManager.Instance.thumbnailProcessStart = false;
            }
        }

        if (matchState == MatchEnum.Playing || matchState == MatchEnum.Goal || matchState == MatchEnum.Foul || matchState == MatchEnum.PowerUp || matchState == MatchEnum.SuddenDeath)
        {
            if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tutorial && _stopCounter)
            {
                return;
            }

            elapsedTime += Time.deltaTime;
            // Passes this frame's share of the whole period to the timer bar. For example, a
            // 0.0167 s frame in a 60 s period gives about 0.00028.
            matchGuiConfigurator.SetTimerLineFill(Time.deltaTime / originalTimeLeft);
            
            if (elapsedTime > 1.0f)
            {
                if (timeLeft == 0)
                {
                    // With time up and a tie in a sudden-death mode, play goes to SuddenDeath.
                    // During a goal celebration it only sets suddenDeathWhenGoal, so
                    // GoalTweenDidDisappear makes the switch afterwards.
                    if (ActivateSuddenDeath())
                    {
                        if (matchState != MatchEnum.Goal && matchState != MatchEnum.PowerUp)
                        {
                            matchState = MatchEnum.SuddenDeath;
                        }
                        else if (matchState == MatchEnum.Goal)
                        {
                            suddenDeathWhenGoal = true;
                        }
                    }
                    else
                    {
                        // Any other result at zero ends the match, and Update takes over from the
                        // next frame.
                        gameState = Game.Over;
                    }
                }
                else
                {
                    timeLeft -= 1;
                    matchGuiConfigurator.SetTime(timeLeft);
                    CheckFoul();

                    if(ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.deviceSupportsHighQuality)
                    {
                        UpdateWeather();
                    }

                    // The time is shown in red for the last 9 seconds.
                    if (timeLeft < 10)
                    {
                        matchGuiConfigurator.SetTimeColor(Color.red);
                    }
                    else
                    {
                        matchGuiConfigurator.SetTimeColor(Color.white);
                    }

                    // 20 Seconds left
                    if (timeLeft == 20)
                    {
                        // Starts a connectivity check. ShowRetryVideoPopup later reads the
                        // resulting internetStatus.
                        ElmeNex.Core.Utils.Singleton<InternetManager>.Instance.CheckInternetConnectionAsync();
                    }
                }
                // Reset to zero rather than reduced by one, so any part of a second past the tick
                // is lost.
                elapsedTime = 0;
            }
        }
    }
    
    /// <summary>
    /// Stops play with the end whistle, marks the offer as shown, and opens the retry popup 3
    /// seconds later. While gameState is InjuryVideoPopup, Update neither runs the match nor ends
    /// it.
    /// </summary>
    void InjuryTimeOption()
    {
        /*Must stop the match and show the retry popUp*/
        PlayStopWhisle();

        gameState = Game.InjuryVideoPopup;

        retryVideoShown = true;

        Invoke("ShowRetryVideoPopup", 3.0f);
    }

    /// <summary>
    /// Charges 2 gold and logs the spend, unless a purchase is already in progress. When the user
    /// has less than 2 gold, it suggests an in-app purchase instead.
    /// </summary>
    public void WasteGemsToRetry()
    {
        Debugger.LogDebug("[GAMEMANAGER] - Wasting gems to retry...");

        if (!ElmeNex.Core.Utils.Singleton<SingletonInAppManager>.Instance.Purchasing)
        {
            if (ElmeNex.Core.Utils.Singleton<SingletonCurrencyManager>.Instance.Gold >= 2)
            {
                ElmeNex.Core.Utils.Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Gold, 2, CurrencyContext.NoIAP);
                ElmeNex.Core.Utils.Singleton<SingletonAnalyticsManager>.Instance.ResourceUseGemsToRetry(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, 2);
            }
            else
            {
                SuggestTheNextInApp();
            }
        }
    }

    /// <summary>
    /// Saves the in-app purchase that covers 2 gold as the suggested one for the store UI to use.
    /// </summary>
    void SuggestTheNextInApp()
    {
        ElmeNex.Core.Utils.Singleton<SingletonInAppManager>.Instance.SuggestedIAP = ElmeNex.Core.Utils.Singleton<SingletonInAppManager>.Instance.FindIAP(Currency.Gold, 2);

        var selectedIAP = ElmeNex.Core.Utils.Singleton<SingletonInAppManager>.Instance.GetIAPInfo(ElmeNex.Core.Utils.Singleton<SingletonInAppManager>.Instance.SuggestedIAP);
	}

    /// <summary>
    /// Stops the recording and opens the retry popup, telling it whether the device was online at
    /// the last check.
    /// </summary>
    void ShowRetryVideoPopup()
    {
        SingletonEngagementManager.Instance.EveryplayStopRecording();
        
        var windowViewConfiguration = new WindowViewConfiguration(
            WindowContext.RetryMatchVideo,
        new List<object>{ ElmeNex.Core.Utils.Singleton<InternetManager>.Instance.internetStatus == InternetStatus.Online });
        ElmeNex.Core.Utils.Singleton<WindowManager>.Instance.NavigateTo(WindowId.RetryMatchVideoPopup, windowViewConfiguration);
    }

    /// <summary>
    /// Gives 30 more seconds. Setting originalTimeLeft as well keeps the timer bar scale right.
    /// KickOff runs while gameState is still InjuryVideoPopup, so the ball is reset to the centre,
    /// and only then does play resume.
    /// </summary>
    public void StartInjuryTime()
    {
        timeLeft = injuryTimeLength;
        originalTimeLeft = injuryTimeLength;
        matchGuiConfigurator.SetTime(timeLeft);
        matchGuiConfigurator.SetTimerLineFill(1);
        playerUserController.ResetFinalAnimation();
        cpuPlayerAI.ResetFinalAnimation();
        KickOff();
        SingletonEngagementManager.Instance.EveryplayResumeRecording();
        matchState = MatchEnum.Playing;
        gameState = Game.Running;
    }

    /// <summary>
    /// Brings the match back to 0–0 with 60 seconds. It resets the clock display, both players'
    /// power-up timers and final animations, and the stop whistle, then kicks off and restarts the
    /// recording.
    /// </summary>
    public void RestartMatch()
    {
        //Reset this, so that on restart0, This window can see if fires again
        _tutorialRetryPopupLoaded = false;
        
        matchGuiConfigurator.SetTimeColor(Color.white);
        playingStopWhisle = false;
        timeLeft = 60; //60
        originalTimeLeft = timeLeft;
        matchGuiConfigurator.SetTime(timeLeft);
        matchGuiConfigurator.SetTimeColor(Color.white);
        matchGuiConfigurator.SetTimerLineFill(1);
        playerUserController.ResetPowerUpTimer();
        cpuPlayerAI.ResetPowerUpTimer();
        playerUserController.ResetFinalAnimation();
        cpuPlayerAI.ResetFinalAnimation();
        cpuScore = 0;
        userScore = 0;
        matchGuiConfigurator.SetLeftScore(0);
        matchGuiConfigurator.SetRightScore(0);
        KickOff();
        SingletonEngagementManager.Instance.EveryplayStartRecording();
        matchState = MatchEnum.Playing;
        gameState = Game.Running;
        matchEnded = false;
    }

    public void DismissWatchVideo()
    {
    }

    /// <summary>
    /// Runs once, because it sets matchEnded, which Update checks. It records competition results
    /// before the end whistle and restores time if it was stopped, so the two coroutines started
    /// here run on scaled time.
    /// </summary>
    void End()
    {
        matchEnded = true;
        SimulateCompetitionIfNeeded();
        PlayStopWhisle();

        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }

        StartCoroutine(ShowRewardEventPopupIfNeeded());
        StartCoroutine(MatchEnded());
    }

    /// <summary>
    /// Stops time the first time the game is seen paused. The guard flag then makes later calls do
    /// nothing.
    /// </summary>
    void PauseWillLoad()
    {
        if(pauseHandled)
        {
            return;
        }

        pauseHandled = true;
        if (Time.timeScale != 0)
        {
            Time.timeScale = 0;
        }

        if (!pauseLoaded)
        {
            pauseLoaded = true;
        }
    }

    /// <summary>
    /// Runs every frame while Frozen. It keeps time stopped and ends any power-up still executing.
    /// Power-ups waiting in Starting are left for the Pause coroutine to launch.
    /// </summary>
    void Frozen()
    {
        if (Time.timeScale != 0)
        {
            Time.timeScale = 0;
        }

        if (userPowerUpState == PowerUpStates.Executing)
        {
            userPowerUpState = PowerUpStates.Ended;
        }

        if (cpuPowerUpState == PowerUpStates.Executing)
        {
            cpuPowerUpState = PowerUpStates.Ended;
        }
    }

    /// <summary>
    /// Dispatches on gameState every frame and records matchState at the end for the next frame's
    /// transition check in Run.
    /// </summary>
    void Update()
    {
        if (gameState == Game.Running)
        {
            Run();
        }
        else if (gameState == Game.Over)
        {
            // The scores are unsigned, so the difference wraps and is then cast back. For example,
            // cpu 1 and user 3 gives −2, and cpu 2 and user 1 gives 1.
            int scoresDifference = (int)(cpuScore - userScore);

            // A tutorial match that the user did not win blows the whistle and, once per restart,
            // offers a retry of the tutorial.
            if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tutorial && scoresDifference >= 0 )
            {
                PlayStopWhisle();
                if (!_tutorialRetryPopupLoaded)
                {
                    StartCoroutine(ShowTutorialRetryPopup());
                    _tutorialRetryPopupLoaded = true;
                }
            }
            else if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode != Blackboard.GameMode.Friendly
                && ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode != Blackboard.GameMode.TeamChallenge
                && !exitByButton
                && scoresDifference > 0 && !retryVideoShown)
            {
                // In modes other than friendly and team challenge, a user who is behind and did
                // not quit is offered injury time once, before the match is ended.
                InjuryTimeOption();
            }
            else if (!matchEnded)
            {
                End();
            }
        }
        else if (gameState == Game.Paused)
        {
            PauseWillLoad();
        }
        else if (gameState == Game.Frozen)
        {
            Frozen();
        }

        previousMatchState = matchState;
    }

    /// <summary>
    /// Waits 3 seconds, then opens the tutorial retry popup, unless an info popup is already on
    /// screen.
    /// </summary>
    private IEnumerator ShowTutorialRetryPopup()
    {
        yield return new WaitForSeconds(3);
        if (ElmeNex.Core.Utils.Singleton<WindowManager>.Instance.CurrentPopup != null &&
            ElmeNex.Core.Utils.Singleton<WindowManager>.Instance.CurrentPopup.WindowId == WindowId.InfoPopupTitle)
        {
            yield break;
        }
        var windowViewConfiguration = new WindowViewConfiguration(WindowContext.FTUETutorialLostMatch, new List<object>
        {
            Localization.Get("FTUE_RETRY_TUTORIAL_MATCH"),
            Localization.Get("OK"),
            Localization.Get("FTUE_POPUP_SECOND_MATCH_TITLE"),
        });
        ElmeNex.Core.Utils.Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopupTitle, windowViewConfiguration);
    }
    
    /// <summary>
    /// Unlocks the first-cup or first-league achievement for those modes, and the first-match
    /// achievement, each only once. The save slot flags record that they were sent.
    /// </summary>
    private void ManageAchievements()
    {
        switch (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode)
        {
            case Blackboard.GameMode.Tournament:
                if (!ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.AchievementFirstCupValue)
                {
                    SocialGamingFactory.Build(false).UnlockAchievement("firstCup");
                    ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.AchievementFirstCupValue = true;
                }
                break;
            case Blackboard.GameMode.League:
                if (!ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.AchievementFirstLeagueValue)
                {
                    SocialGamingFactory.Build(false).UnlockAchievement("firstLeague");
                    ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.AchievementFirstLeagueValue = true;
                }
                break;
        }

        if (!ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.AchievementFirstMatchValue)
        {
            SocialGamingFactory.Build(false).UnlockAchievement("firstMatch");
            ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.AchievementFirstMatchValue = true;
        }
    }

    /// <summary>
    /// Called once per timer tick. While Playing, it counts ticks where the user is touching the
    /// CPU, or where the players are within 0.75 units and have crossed over, and calls a foul once
    /// the count goes past timeToMakeFoul. In any other state the count goes back to zero.
    /// </summary>
    void CheckFoul()
    {
        if (matchState == MatchEnum.Playing)
        {
            if (playerUserController.UserTouchingTheCPU || (ThePlayersCanMakeFoul() && (rightPlayer.transform.position.x < leftPlayer.transform.position.x || leftPlayer.transform.position.x > rightPlayer.transform.position.x)))
            {
                if (foulTimeCounter < timeToMakeFoul)
                {
                    foulTimeCounter++;
                }
                else
                {
                    FoulDetected();
                }
            }
        }
        else
        {
            if (foulTimeCounter != 0)
                foulTimeCounter = 0;
        }
    }

    /// <summary>
    /// Switches to the Foul state and shows its effect and sounds. It clears the goal-entry and
    /// touching flags, so the foul does not carry over to the next check.
    /// </summary>
    void FoulDetected()
    {
        matchState = MatchEnum.Foul;
        foulDetected = true;
        foulParticles.Play();
        foulEffect.SetActive(true);
        foulTimeCounter = 0;
        Singleton<SoundManager>.Instance.playSfx("FX_Whisle_Start");
        Singleton<SoundManager>.Instance.playSfx("FX_Goal_en_contra");
        rightPlayerInsideTheLeftGoal = false;
        leftPlayerInsideTheRightGoal = false;

        if (playerUserController.UserTouchingTheCPU)
        {
            playerUserController.UserTouchingTheCPU = false;
        }
    }

    /// <summary>
    /// True when the players' horizontal distance is under 0.75 units.
    /// </summary>
    bool ThePlayersCanMakeFoul()
    {
        return Mathf.Abs(rightPlayer.transform.position.x - leftPlayer.transform.position.x) < 0.75f;
    }

    /// <summary>
    /// Reports a dash to the tutorial and is ignored outside tutorial mode. DashBackwardsDone does
    /// the same for the backward dash.
    /// </summary>
    public void DashForwardDone()
    {
        if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode != Blackboard.GameMode.Tutorial)
        {
            return;
        }
        
        TutorialManager.CompletedStep(HSTutorialId.TutorialId.DashForward);
    }

    public void DashBackwardsDone()
    {
        if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode != Blackboard.GameMode.Tutorial)
        {
            return;
        }
        
        TutorialManager.CompletedStep(HSTutorialId.TutorialId.DashBackwards);
    }

    /// <summary>
    /// Runs from End. It marks a tutorial win at once, waits 4 seconds (and in event mode also the
    /// reward popup), and posts scores, leaderboards and analytics while time is running. It then
    /// ends the game and moves to the next scene, unless a goal celebration is still running or a
    /// scene change has already started.
    /// </summary>
    IEnumerator MatchEnded()
    {
        // Casting the wrapped unsigned difference gives a positive number only when the user
        // scored more.
        if ((int)(userScore - cpuScore) > 0 && ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tutorial)
        {
            TutorialManager.CompletedStep(HSTutorialId.TutorialId.WinMatch);
        }

        yield return new WaitForSeconds(4f);

        if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Events)
        {
            yield return new WaitUntil(() => RewardPopupShown);
        }

        if (Time.timeScale != 0)
        {
            SingletonEngagementManager.Instance.EveryplayStopRecording();
            ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.FinalScores(userScore, cpuScore);
            ElmeNex.Core.Utils.Singleton<SingletonAnalyticsManager>.Instance.ResourceMatchEndedGoals((int)userScore, (int)cpuScore);
            ElmeNex.Core.Utils.Singleton<LeaderboardManager>.Instance.postGoalsScoredIncreasingByNumber((int)userScore);
            ElmeNex.Core.Utils.Singleton<LeaderboardManager>.Instance.postMatchedIncreasingByOne();
            ElmeNex.Core.Utils.Singleton<SingletonAnalyticsManager>.Instance.CustomDimensionCheckPlayerSkillToSend(ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.MatchesPlayed, ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.Experience);

            int scoresDifference = (int)userScore - (int)cpuScore;
            // The time played is worked out against a 60 second match. For example, 15 seconds
            // left reports 45.
            ElmeNex.Core.Utils.Singleton<SingletonAnalyticsManager>.Instance.DesignEndGame(60 - timeLeft, scoresDifference);

            if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Division)
            {
                ElmeNex.Core.Utils.Singleton<DivisionManager>.Instance.DivisionMatchEnded(new MatchStatistics(ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.UserTeam.ID, (int)userScore, ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.OpponentTeam.ID, (int)cpuScore, onlyGoalsByKicking, PowerUpUsedInMatch, OnlyGoalsInRivalFieldInMatch, SprintUsedInMatch));
            }

            if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Friendly)
            {
                ElmeNex.Core.Utils.Singleton<SingletonAnalyticsManager>.Instance.ProgressionEndFriendlyMatch(scoresDifference);
            }
            else if (scoresDifference >= 0)
            {
                ElmeNex.Core.Utils.Singleton<SingletonAnalyticsManager>.Instance.ProgressionEndNonFriendlyMatch(scoresDifference);
            }

            if (userScore > cpuScore)
            {
                ElmeNex.Core.Utils.Singleton<LeaderboardManager>.Instance.postWonMatchedIncreasingByOne();
            }
        }

        if (!gameOverLoaded && matchState != MatchEnum.Goal)
        {
            gameState = Game.Over;

            ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.sceneToLoad = Blackboard.Scene.Menu;

            if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tournament && ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentTournament != null && ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups.Count > 0)
            {
                for (int i = 0; i < ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups.Count; i++)
                {
                    League current = ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[i];
                    if (current.Clasification.ContainsKey(ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentTournament.PlayerTeam.ID))
                        break;
                }
            }

            if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
            {
                TeamChallengeMatchEnded();
            }
            else
            {
                // The stadium sprite is cleared so the next match picks its own.
                ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.selectedStadiumSprite = null;
                ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.matchPlayed = true;

                CheckChallenges();
                ManageAchievements();

                // Check if win tutorial
                if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tutorial 
                    && ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.TutorialCompleted)
                {
                    var windowViewConfiguration = new WindowViewConfiguration(WindowContext.TutorialRewardPopup, new List<object>
                    {
                        TutorialManager.Reward
                    });
                    ElmeNex.Core.Utils.Singleton<WindowManager>.Instance.NavigateTo(WindowId.EventRewardPopup, windowViewConfiguration);
                    StartCoroutine(CloseTutorialPrizePopup());
                    yield break;
                }
                
                GoToScoreMenu();
            }
        }
    }

    /// <summary>
    /// Loads the loader scene and sets gameOverLoaded, so MatchEnded and Run do not start another
    /// scene change.
    /// </summary>
    private void GoToScoreMenu()
    {        
        // Load match score
        StopSounds();
        SceneManager.LoadScene("Loader Scene");
        gameOverLoaded = true;
    }
    
    /// <summary>
    /// Records a team-challenge result. A win while fewer than the maximum matches have been
    /// played, or a loss, stores the score in the slot for the match count so far, adds one to the
    /// count, and opens the result popup. A draw changes nothing here.
    /// </summary>
    void TeamChallengeMatchEnded()
    {
            if (userScore > cpuScore && ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.ChallengeMatchesPlayed <
                ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.ChallengeMaxMatchesToWin)
            {
                ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.matchPlayed = true;
                ManageAchievements();

                    StopSounds();
                    gameOverLoaded = true;

                if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.ChallengeMatchesPlayed == 0)
                    {
                        ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch1PlayerScore = (int)userScore;
                        ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch1CpuScore = (int)cpuScore;
                    }
                else if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.ChallengeMatchesPlayed == 1)
                    {
                        ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch2PlayerScore = (int)userScore;
                        ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch2CpuScore = (int)cpuScore;
                    }

                    // The next opponent is set to two levels above the user.
                    cpuPlayerAI.AdjustTheCPUAIToTheLevel(ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.UserLevel + 2);
                    ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.ChallengeMatchesPlayed++;

                List<object> textsList = new List<object>();
                // Shows progress as played over maximum. For example, after a first win against a
                // maximum of 2, the count becomes 1 and it shows "1/2". Reaching the maximum swaps
                // in the completed text.
                textsList.Add(ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.ChallengeMatchesPlayed + "/" +
                              ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.ChallengeMaxMatchesToWin);
                textsList.Add(Localization.Get($"YOUWIN"));
                textsList.Add(ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.ChallengeMatchesPlayed ==
                              ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.ChallengeMaxMatchesToWin
                        ? Localization.Get($"CHALLENGE_COMPLETED")
                        : Localization.Get($"CHALLENGE_POPUP_DESCRIPTION"));
                textsList.Add(Localization.Get($"OK"));
                var matchWonViewConfiguration = new WindowViewConfiguration(WindowContext.EditorTeamMatch, textsList);
                ElmeNex.Core.Utils.Singleton<WindowManager>.Instance.NavigateTo(WindowId.TeamChallengeResultPopup,
                    matchWonViewConfiguration);
            }
            else if (userScore < cpuScore)
            {
                ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.matchPlayed = true;
                CheckChallenges();
                ManageAchievements();

                    StopSounds();
                    gameOverLoaded = true;

                if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.ChallengeMatchesPlayed == 0)
                    {
                        ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch1PlayerScore = (int)userScore;
                        ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch1CpuScore = (int)cpuScore;
                    }
                else if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.ChallengeMatchesPlayed == 1)
                    {
                        ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch2PlayerScore = (int)userScore;
                        ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.challengeMatch2CpuScore = (int)cpuScore;
                    }

                    ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.ChallengeMatchesPlayed++;

                    if (!exitByButton)
                    {
                        List<object> textsList = new List<object>();
                        textsList.Add(ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.ChallengeMatchesPlayed + "/" +
                                      ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.ChallengeMaxMatchesToWin);
                        textsList.Add(Localization.Get($"YOULOSE"));
                        textsList.Add(Localization.Get($"RETRY"));
                        textsList.Add(Localization.Get($"EXIT"));
                        // This fifth entry is passed to the lost popup together with the retry and
                        // exit texts.
                        textsList.Add(2);
                        var matchLostViewConfiguration =
                            new WindowViewConfiguration(WindowContext.EditorTeamMatch, textsList);
                        ElmeNex.Core.Utils.Singleton<WindowManager>.Instance.NavigateTo(
                            WindowId.TeamChallengeLostPopup, matchLostViewConfiguration);
                    }
                }
    }

    /// <summary>
    /// Freezes play for maxTimeTheGameCanBeFrozen real seconds. It measures with
    /// realtimeSinceStartup because Frozen sets timeScale to 0. It then resumes and launches any
    /// power-up still in Starting.
    /// </summary>
    public IEnumerator Pause()
    {
        gameState = Game.Frozen;

        float pauseEndTime = Time.realtimeSinceStartup + maxTimeTheGameCanBeFrozen;

        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }

        gameState = Game.Running;

        if (userPowerUpState == PowerUpStates.Starting)
        {
            playerUserController.StartThePowerUp();
        }
        if (cpuPowerUpState == PowerUpStates.Starting)
        {
            cpuPlayerAI.StartThePowerUp();
        }
    }

    /// <summary>
    /// Moves both players back to their spawn positions with no velocity and restores the clock and
    /// scores. It does not move the ball.
    /// </summary>
    public void ResetGame()
    {
        //Reset position
        rightPlayer.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        rightPlayer.transform.position = rightPlayerPosition;

        leftPlayer.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        leftPlayer.transform.position = leftPlayerPosition;

        timeLeft = originalTimeLeft;
        matchGuiConfigurator.SetTime(timeLeft);

        elapsedTime = 0;

        gameState = Game.Running;

        ResetScores();
    }

    public void TurnOnThePowerUpButtonParticles()
    {
    }

    public void TurnOffThePowerUpButtonParticles()
    {
    }
    
    #endregion EXTERNAL FUNCTIONS

    #region GOAL CONTROLLER

    /// <summary>
    /// LastGoalSideWasIn and LastGoalSide read and write the side KickOff aims the next ball reset
    /// at.
    /// </summary>
    public GoalController.GoalSides LastGoalSideWasIn()
    {
        return goalSide;
    }

    public void LastGoalSide(GoalController.GoalSides lastGoalSide)
    {
        goalSide = lastGoalSide;
    }

    #endregion GOAL CONTROLLER

    #region CHALLENGES

    /// <summary>
    /// After a non-team-challenge win, checks the six challenges stored for the opponent's team and
    /// creates them if missing. Each challenge not yet shown is marked complete when its condition
    /// held this match, and the list is written back. It counts the challenges already shown plus
    /// those completed now, and when all six reach that while a new one was completed, it sets a
    /// coin reward based on the opponent's team group.
    /// </summary>
    public void CheckChallenges()
    {
        if (userScore > cpuScore && ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode != Blackboard.GameMode.TeamChallenge)
        {
            var cpuTeam = ElmeNex.Core.Utils.Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.Teams.Where(teams => cpuPlayerAI.playersTeam.Equals(teams.ID)).FirstOrDefault();

            if (!ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.Challenges.ContainsKey(cpuTeam.ID))
            {
                ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.Challenges.Add(cpuTeam.ID, new ChallengeList(6));
            }

            // Works on a copy and stores a new ChallengeList at the end, so the saved list changes
            // only through that final assignment.
            var challenges = new List<Challenge>(ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.Challenges[cpuTeam.ID].ToList);

            bool mustShowChallengesPopup = false;
            int challengesShowed = 0;

            for (int i = 0; i < challenges.Count; i++)
            {
                if (challenges[i].Showed)
                {
                    challengesShowed++;
                    continue;
                }

                // Each challenge is tied to its index: 0 keeps a clean sheet, 1 uses no power-up,
                // 2 and 3 need a goal count and a margin from Constants, 4 needs kick-only goals
                // that are not all in the rival half, and 5 uses no sprint.
                switch (i)
                {
                    case 0:
                        if (cpuScore == 0)
                            challenges[i].Completed = true;
                        break;
                    case 1:
                        if (!PowerUpUsedInMatch)
                            challenges[i].Completed = true;
                        break;
                    case 2:
                        if (userScore >= Constants.challenges[i].COUNTER)
                            challenges[i].Completed = true;
                        break;
                    case 3:
                        // This cannot wrap, because the method only runs when userScore is greater
                        // than cpuScore.
                        if ((userScore - cpuScore) >= Constants.challenges[i].COUNTER)
                            challenges[i].Completed = true;
                        break;
                    case 4:
                        if (onlyGoalsByKicking && !OnlyGoalsInRivalFieldInMatch)
                            challenges[i].Completed = true;
                        break;
                    case 5:
                        if (!SprintUsedInMatch)
                            challenges[i].Completed = true;
                        break;
                }

                if (challenges[i].Completed && !challenges[i].Showed)
                {
                    mustShowChallengesPopup = true;
                    challengesShowed++;
                }
            }

            ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.Challenges[cpuTeam.ID] = new ChallengeList(challenges);

            if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode != Blackboard.GameMode.TeamChallenge)
            {
                if (mustShowChallengesPopup)
                {
                    ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.MustShowChallengesPopup = true;
                }
                // For example, with five already shown and the sixth completed now, the count
                // reaches 6. A Group A opponent then gives 5 × 150 = 750, and Group H or an
                // unknown group gives 400.
                if (mustShowChallengesPopup && challengesShowed == 6)
                {
                    int value;
                    switch (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.OpponentTeam.GetTeamGroup())
                    {
                        case TeamGroup.GroupA:
                            value = 5 * 150;
                            break;
                        case TeamGroup.GroupB:
                            value = 5 * 140;
                            break;
                        case TeamGroup.GroupC:
                            value = 5 * 130;
                            break;
                        case TeamGroup.GroupD:
                            value = 5 * 120;
                            break;
                        case TeamGroup.GroupE:
                            value = 5 * 110;
                            break;
                        case TeamGroup.GroupF:
                            value = 5 * 100;
                            break;
                        case TeamGroup.GroupG:
                            value = 5 * 90;
                            break;
                        case TeamGroup.GroupH:
                            value = 5 * 80;
                            break;
                        default:
                            value = 5 * 80;
                            break;
                    }
                    ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.MustShowChallengesReward = value;
                }
                else
                {
                    ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.MustShowChallengesReward = 0;
                }
            }
        }
    }
    #endregion CHALLENGES

    #region SUDDEN DEATH

    /// <summary>
    /// True only when time is up, the score is level, and the mode allows sudden death: survival,
    /// tournament outside the group phase, team challenge, division or events. It also clamps the
    /// time at 0 and shows it in red.
    /// </summary>
    public bool ActivateSuddenDeath()
    {
        if (timeLeft <= 0 && cpuScore == userScore)
        {
            if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Survival || (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tournament && ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase != Phase.Groups) || ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge || ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Division || ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Events)
            {
                timeLeft = 0;
                matchGuiConfigurator.SetTime(timeLeft);
                matchGuiConfigurator.SetTimeColor(Color.red);
                return true;
            }
        }
        return false;
    }

    #endregion SUDDEN DEATH

    #region SCORE
    bool controllersSetted;
    /// <summary>
    /// Lets the AI defend the kick-off for 2 seconds only.
    /// </summary>
    IEnumerator StopDefendingTheGoal()
    {
        yield return new WaitForSeconds(2);
        cpuPlayerAI.WillDefendTheKickOff = false;
    }

    /// <summary>
    /// Adds a goal and enters the Goal state, unless sudden death is running, in which case the
    /// state is kept. Goals are shown on the scorer's side: with the CPU on the left, a CPU goal
    /// goes to the left label and a user goal to the right.
    /// </summary>
    public void ScoreGoal(Players playerType)
    {
        if (matchState != MatchEnum.SuddenDeath)
        {
            matchState = MatchEnum.Goal;
        }

        if (playerType == Players.CPU)
        {
            //Division Bomb kick-off
            UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
            // Rolls a whole number from 0 to 99 after reseeding from the current clock ticks. In
            // Bronze, only divisions with an ID above 2 can defend the kick-off.
            var chance = UnityEngine.Random.Range(0, 100);

            switch (ElmeNex.Core.Utils.Singleton<DivisionManager>.Instance.CurrentDivision.Category)
            {
                case DivisionModel.DivisionCategory.Bronze:
                    cpuPlayerAI.WillDefendTheKickOff = ElmeNex.Core.Utils.Singleton<DivisionManager>.Instance.CurrentDivision.ID > 2 && chance < BronzeDivisionChance;
                    break;
                case DivisionModel.DivisionCategory.Silver:
                    cpuPlayerAI.WillDefendTheKickOff = chance < SilverDivisionChance;
                    break;
                case DivisionModel.DivisionCategory.Gold:
                    cpuPlayerAI.WillDefendTheKickOff = chance < GoldDivisionChance;
                    break;
                default:
                    cpuPlayerAI.WillDefendTheKickOff = chance < SilverDivisionChance;
                    break;
            }

            StartCoroutine(StopDefendingTheGoal());

            Singleton<SoundManager>.Instance.playSfx("FX_Goal_en_contra");
            cpuScore += 1;

            if (cpuPosition == "left")
            {
                matchGuiConfigurator.SetLeftScore((int)cpuScore);
                ElmeNex.Core.Utils.Singleton<GameManager>.Instance.LastGoalSide(GoalController.GoalSides.Left);
            }
            else if (cpuPosition == "right")
            {
                matchGuiConfigurator.SetRightScore((int)cpuScore);
                ElmeNex.Core.Utils.Singleton<GameManager>.Instance.LastGoalSide(GoalController.GoalSides.Right);
            }
        }
        else if (playerType == Players.User)
        {
            Singleton<SoundManager>.Instance.playSfx("FX_Crowd_Goal");
            Singleton<SoundManager>.Instance.playSfx("FX_Goal");
            userScore += 1;

            if (cpuPosition == "left")
            {
                matchGuiConfigurator.SetRightScore((int)userScore);
                ElmeNex.Core.Utils.Singleton<GameManager>.Instance.LastGoalSide(GoalController.GoalSides.Right);
            }
            else if (cpuPosition == "right")
            {
                matchGuiConfigurator.SetLeftScore((int)userScore);
                ElmeNex.Core.Utils.Singleton<GameManager>.Instance.LastGoalSide(GoalController.GoalSides.Left);
            }

            if (!ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.AchievementFirstGoalValue)
            {
                SocialGamingFactory.Build(false).UnlockAchievement("firstGoal");
                ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.AchievementFirstGoalValue = true;
            }

            // In the tutorial, the goal completes the step that matches how the ball was last
            // struck.
            if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tutorial)
            {
                if (ballController.BallKicked != BallController.BallKickedBy.None)
                {
                    if (ballController.BallKicked == BallController.BallKickedBy.Foot)
                    {
                        TutorialManager.CompletedStep(HSTutorialId.TutorialId.GoalWithTheFoot);
                    }
                    else if (ballController.BallKicked == BallController.BallKickedBy.Head)
                    {
                        TutorialManager.CompletedStep(HSTutorialId.TutorialId.GoalWithTheHead);
                    }
                    else if (ballController.BallKicked == BallController.BallKickedBy.PowerUp)
                    {
                        TutorialManager.CompletedStep(HSTutorialId.TutorialId.GoalWithThePowerUp);
                    }
                }
            }
        }

        ReadjustAI();

        goalParticles.Play();
        goalEffect.SetActive(true);
    }

    /// <summary>
    /// Marks the ball as struck by the power-up, so a tutorial goal counts for the power-up step.
    /// </summary>
    public void FTUEDidUsePowerUp()
    {
        ballController.BallKicked = BallController.BallKickedBy.PowerUp;
    }

    void ReadjustAI()
    {
    }

    public void ResetScores()
    {
        cpuScore = 0;
        userScore = 0;
        matchGuiConfigurator.SetLeftScore(0);
        matchGuiConfigurator.SetRightScore(0);
    }
    #endregion SCORE

    #region TEXT POPUP TWEENS FUNCTIONS

    public void TweenDidAppear()
    {
    }

    void HideGoalTween()
    {
    }

    void HideFoulTween()
    {
    }

    void HideSuddenDeathTween()
    {
    }

    void ResetEmblemTweens()
    {
    }

    void ResetNameTweens()
    {
    }

    void ResetScorePositionTweens()
    {
    }

    void ResetTeamsTweens()
    {
    }

    void GoalResetTween()
    {
    }

    /// <summary>
    /// Puts both players back and resets the ball. In the tutorial, sudden death, after a foul, or
    /// during the injury-time popup, the ball goes to the centre and becomes dynamic. Otherwise it
    /// is reset toward the side of the last goal. Play then returns to Playing, unless sudden death
    /// is waiting after a goal.
    /// </summary>
    void KickOff()
    {
        playerUserController.ResetPlayer();
        cpuPlayerAI.ResetPlayer();
        if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tutorial || matchState == MatchEnum.SuddenDeath || matchState == MatchEnum.Foul || gameState == Game.InjuryVideoPopup)
        {
            ballController.ResetBall(GoalController.GoalSides.None);
            ballRigidbody.isKinematic = false;
        }
        else
        {
            ballController.ResetBall(goalSide);
        }

        kickOffCalled = false;

        if (!suddenDeathWhenGoal)
            matchState = MatchEnum.Playing;
    }

    public void TweenDidDisappear()
    {
    }

    /// <summary>
    /// After the goal banner, play restarts with a kick-off, unless sudden death is waiting or the
    /// game is over. In that case, and outside the tutorial, the match goes into SuddenDeath.
    /// </summary>
    public void GoalTweenDidDisapear()
    {
        if (!suddenDeathWhenGoal && gameState != Game.Over)
        {
            KickOff();

            ResetEmblemTweens();
            ResetScorePositionTweens();
            ResetTeamsTweens();
            GoalResetTween();
            ResetNameTweens();
        }
        else if (ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode != Blackboard.GameMode.Tutorial)
        {
            suddenDeathWhenGoal = true;
            matchState = MatchEnum.SuddenDeath;
        }
    }

    /// <summary>
    /// Kicks off only when a foul is pending. Otherwise it only sets the flag, so the next call
    /// triggers the kick-off.
    /// </summary>
    public void FoulTweenDidDisappear()
    {
        if (foulDetected)
        {
            foulDetected = false;
            KickOff();
        }
        else
        {
            foulDetected = true;
        }
    }

    /// <summary>
    /// The banner is gone, so the sudden-death kick-off happens and the ball is made dynamic.
    /// </summary>
    public void SuddenDeathTweenDidDisappear()
    {
        KickOff();
        ballRigidbody.isKinematic = false;
        suddenDeathStarted = true;
    }
    #endregion TEXT POPUP TWEENS FUNCTIONS

    #region SOUNDS
    public void PlayCrowdSound()
    {
        System.Random crowdRandom = new System.Random();
        // Picks one of the two crowd tracks, 0 or 1, each played at 0.8 volume.
        int crowdIndex = crowdRandom.Next(0, 2);

        if (crowdIndex == 0)
            Singleton<SoundManager>.Instance.playMusic("Ambience_Crowd1", 0.8f);
        else if (crowdIndex == 1)
            Singleton<SoundManager>.Instance.playMusic("Ambience_Crowd2", 0.8f);
    }

    /// <summary>
    /// Plays a random ambience effect that differs from the last one and schedules itself again.
    /// Cancelling first keeps only one pending loop. The delay is the clip's base length plus 3 to
    /// 9 seconds; for example, Batukada1 comes back after 17 to 23 seconds.
    /// </summary>
    public void PlayAmbienceSound()
    {
        CancelInvoke("PlayAmbienceSound");

        AmbienceSounds soundToPlay = AmbienceSounds.None;

        System.Random crowdRandom;

        do
        {
            crowdRandom = new System.Random();
            soundToPlay = (AmbienceSounds)crowdRandom.Next(0, (int)AmbienceSounds.None);
        }
        while (soundToPlay == currentAmbienceSound);

        currentAmbienceSound = soundToPlay;
        crowdRandom = new System.Random();
        uint randomSeconds = (uint)crowdRandom.Next(3, 10);

        if (currentAmbienceSound == AmbienceSounds.Batukada1)
        {
            Singleton<SoundManager>.Instance.playSfx("Ambience_Batukada1", 0.7f);
            Invoke("PlayAmbienceSound", 14 + randomSeconds);
        }
        else if (currentAmbienceSound == AmbienceSounds.Batukada2)
        {
            Singleton<SoundManager>.Instance.playSfx("Ambience_Batukada2", 0.7f);
            Invoke("PlayAmbienceSound", 19 + randomSeconds);
        }
        else if (currentAmbienceSound == AmbienceSounds.Carixola)
        {
            Singleton<SoundManager>.Instance.playSfx("Ambience_Carixola", 0.7f);
            Invoke("PlayAmbienceSound", 11 + randomSeconds);
        }
        else if (currentAmbienceSound == AmbienceSounds.Pitos)
        {
            Singleton<SoundManager>.Instance.playSfx("Ambience_Pitos", 0.7f);
            Invoke("PlayAmbienceSound", 7 + randomSeconds);
        }
        else if (currentAmbienceSound == AmbienceSounds.Vuvuzelas)
        {
            Singleton<SoundManager>.Instance.playSfx("Ambience_Vuvuzelas", 0.7f);
            Invoke("PlayAmbienceSound", 5 + randomSeconds);
        }
    }

    /// <summary>
    /// Plays the start whistle once and starts the match half a second later.
    /// </summary>
    public void PlayStartWhisleAndStartTheMatch()
    {
        if (!playingStartWhisle)
        {
            playingStartWhisle = true;
            Singleton<SoundManager>.Instance.playSfx("FX_Whisle_Start");

            Invoke("StartTheMatch", 0.5f);
        }
    }
    #endregion

    #region HANDLING COMPETITIONS

    /// <summary>
    /// True once per match for an active tournament that has not ended.
    /// </summary>
    bool IsNecessaryToSimulateTheTournament()
    {
        return ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tournament && !tournamentSimulated && ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentTournament.Active && ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase != Phase.Ended;
    }

    /// <summary>
    /// True once per match for an active league with stages still to play.
    /// </summary>
    bool IsNecessaryToSimulateTheLeague()
    {
        return ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.League && !leagueSimulated && ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentLeague.Active && ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentLeague.CurrentStage < ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentLeague.Stages.Count;
    }

    /// <summary>
    /// Records this result as the user's next tournament or league match, with the user as local
    /// and the CPU as visitor. It then asks the competition manager to simulate the rest of that
    /// round.
    /// </summary>
    public void SimulateCompetitionIfNeeded()
    {
        if (IsNecessaryToSimulateTheTournament())
        {
            //Simulate other matches of the gorup
            tournamentSimulated = true;
            ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentTournamentMatch = ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentTournament.GetNextMatchForUser();

            ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentTournamentMatch.ScoreLocal = (int)userScore;
            ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentTournamentMatch.ScoreVisitor = (int)cpuScore;

            ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.competitionManager.SimulateTournament(ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentTournamentMatch);
        }
        else if (IsNecessaryToSimulateTheLeague())
        {
            //Simulate other matches of the gorup
            leagueSimulated = true;
            ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentLeagueMatch = ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentLeague.GetNextMatchForUser();
            ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentLeagueMatch.ScoreLocal = (int)userScore;
            ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentLeagueMatch.ScoreVisitor = (int)cpuScore;

            ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.competitionManager.SimulateLeague(ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.CurrentLeagueMatch);
        }
    }

    /// <summary>
    /// In event mode, waits 3 seconds and shows the reward for the next win level, but only if the
    /// user won. For example, with TimesWon at 2 it looks for a reward of level 3. If several
    /// match, the last one is used.
    /// </summary>
    public IEnumerator ShowRewardEventPopupIfNeeded()
    {
        // Wait three seconds
        yield return new WaitForSeconds(3);
        if ( ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Events)
        {
            ChapterProgression chapterProgression = ElmeNex.Core.Utils.Singleton<SagaEventsManager>.Instance.CurrentChapterProgression;
            ChapterModel chapter = ElmeNex.Core.Utils.Singleton<SagaEventsManager>.Instance.CurrentChapter;

            // Pop Rewards
            RewardEditorModel rewardModel = null;
            for (int i = 0; i < chapter.rewards.Count; i++)
            {
                if (chapter.rewards[i].level == chapterProgression.TimesWon + 1)
                {
                    rewardModel = chapter.rewards[i];
                }
            }

            if (rewardModel != null)
            {
                var score1 = (int) userScore;
                var score2 = (int) cpuScore;
                if (score1 > score2)
                {
                    var windowViewConfiguration = new WindowViewConfiguration(WindowContext.EventRewardPopup,
                        new List<object>{rewardModel});
                    ElmeNex.Core.Utils.Singleton<WindowManager>.Instance.NavigateTo(WindowId.EventRewardPopup, windowViewConfiguration);
                }
            }
        }
    }
    #endregion

    #region PLAY STOP WHISLE
    /// <summary>
    /// Plays the end whistle and a win or lose sound once, then ends any power-up still running and
    /// has each side clean up its effects.
    /// </summary>
    public void PlayStopWhisle()
    {
        if (!playingStopWhisle)
        {
            playingStopWhisle = true;
            Singleton<SoundManager>.Instance.playSfx("FX_Whisle_End");

            if (userScore > cpuScore)
            {
                Singleton<SoundManager>.Instance.playSfx("FX_Goal");
            }

            else
            {
                Singleton<SoundManager>.Instance.playSfx("FX_Goal_en_contra");
            }

            if (userPowerUpState != PowerUpStates.Ended)
            {
                userPowerUpState = PowerUpStates.Ended;
                playerUserController.CleanUserPUStuff();
            }

            if (cpuPowerUpState != PowerUpStates.Ended)
            {
                cpuPowerUpState = PowerUpStates.Ended;
                cpuPlayerAI.CleanAIPUStuff();
            }
        }
    }

    /// <summary>
    /// Stops the ambience loop, fades the music and stops the effects. currentAmbienceSound goes
    /// back to None, so the next PlayAmbienceSound can pick any clip.
    /// </summary>
    public void StopSounds()
    {
        CancelInvoke("PlayAmbienceSound");
        Singleton<SoundManager>.Instance.fadeOutMusic();
        currentAmbienceSound = AmbienceSounds.None;
        Singleton<SoundManager>.Instance.stopSfxs();
    }
    #endregion PLAY STOP WHISLE

    #region RESET TRIGGERS
    /// <summary>
    /// Clears every movement and action trigger on the animator, so no queued trigger fires after a
    /// reset.
    /// </summary>
    public void ResetTriggers(Animator grabbedAnimator)
    {
        grabbedAnimator.ResetTrigger("RunBackwards");
        grabbedAnimator.ResetTrigger("StopRunning");
        grabbedAnimator.ResetTrigger("Jump");
        grabbedAnimator.ResetTrigger("StopJumping");
        grabbedAnimator.ResetTrigger("ReturnToNormal");
        grabbedAnimator.ResetTrigger("RunForward");
        grabbedAnimator.ResetTrigger("Kick");
        grabbedAnimator.ResetTrigger("Dash");
        grabbedAnimator.ResetTrigger("DashBack");
        grabbedAnimator.ResetTrigger("HeadButt");
        grabbedAnimator.ResetTrigger("ChangeDirection");
    }
    #endregion

    #region Gamepad support
    /// <summary>
    /// When a gamepad connects or disconnects during play, the on-screen controls are shown or
    /// hidden to match, and the pause popup opens.
    /// </summary>
    private void ToggleGamePadCheckboxClicked(bool connect)
    {
        if (gameState == Game.Running)
        {
            matchGuiConfigurator.SetControlsActive(ElmeNex.Core.Utils.Singleton<SingletonGamePadController>.Instance.connected);

            ElmeNex.Core.Utils.Singleton<WindowManager>.Instance
                .NavigateTo(WindowId.PausePopup, null);
        }
    }

    /// <summary>
    /// Subscribes to gamepad changes and sets the on-screen controls from the current connection.
    /// It needs matchGuiConfigurator to be set already.
    /// </summary>
    private void InitGamepadControllers()
    {
        if (ElmeNex.Core.Utils.Singleton<SingletonGamePadController>.IsInstanceValid)
        {
            ElmeNex.Core.Utils.Singleton<SingletonGamePadController>.Instance.SingletonGamePadControllerChanged += ToggleGamePadCheckboxClicked;
        }

        if (ElmeNex.Core.Utils.Singleton<SingletonGamePadController>.IsInstanceValid)
        {
            matchGuiConfigurator.SetControlsActive(ElmeNex.Core.Utils.Singleton<SingletonGamePadController>.Instance.connected);
        }
    }

    /// <summary>
    /// Unsubscribes, so the gamepad singleton does not call back into this manager after it is
    /// destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        if (ElmeNex.Core.Utils.Singleton<SingletonGamePadController>.IsInstanceValid)
        {
            ElmeNex.Core.Utils.Singleton<SingletonGamePadController>.Instance.SingletonGamePadControllerChanged -= ToggleGamePadCheckboxClicked;
        }

        base.OnDestroy();
    }
    #endregion

    #endregion FUNCTIONS

    #region ENUMS

    public enum Game
    {
        Running,
        Frozen,
        Paused,
        Over,
        /// <summary>
        /// The match is stopped while the injury-time retry popup is up. KickOff also checks this
        /// state to centre the ball.
        /// </summary>
        InjuryVideoPopup,
        WaitingToStart
    }

    public enum MatchEnum
    {
        WaitingToStart,
        Starting,
        Playing,
        PowerUp,
        Goal,
        Foul,
        SuddenDeath,
        Ended,
        Tutorial
    }

    public enum PlayerStates
    {
        OnGround,
        Jumping,
        Stunned
    }

    public enum Players
    {
        User,
        CPU
    }

    /// <summary>
    /// A power-up goes through Ready, Starting, Executing and Ended. The Pause coroutine launches
    /// those in Starting, and Frozen and PlayStopWhisle end them.
    /// </summary>
    public enum PowerUpStates
    {
        Ready,
        Starting,
        Executing,
        Ended
    }

    public enum SidePositions
    {
        Left,
        Right
    }

    #endregion ENUMS
}
