/*
 * Drives the user's player in a two-sided ball match, from stat loading through input, physics,
 * animation and status effects. Awake builds the stats from the blackboard save slot and game mode
 * and checks the power-up inventory, and Start wires the ball, goals, enemy, scene transforms and
 * particle systems. Each frame, Update switches on the GameManager match state and on the previous
 * frame's state. Play and UpdatePlayerState then run charging, ground detection, dash taps and
 * effect timers. Outside callers set input flags through Left, Right, Kick, Jump and PowerUp, and
 * FixedUpdate turns those flags into Rigidbody2D velocities and animator changes. The ball trigger
 * callbacks apply the CPU's power-up effects to this player or launch the user's own power-up, and
 * each action is also sent to OnlineComponent in online games.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ElmeNex.Core.Utils;

/// <summary>
/// Unity adds a Rigidbody2D whenever this component is attached; Start caches it in
/// playerGrabbedRigidbody, and every movement, status-effect and power-up method writes its
/// velocity, mass, gravity or kinematic flag.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class PlayerController : MonoBehaviour
{
    #region Enumerators
    private enum BallStates
    {
        Touching,
        None
    }
    /// <summary>
    /// playerState holds exactly one value at a time. The input setters accept presses only in
    /// OnGround or Jumping. Stunned, Frozen, Poison, Electrocuted, Bubbled and Burn are timed in
    /// UpdatePlayerState and each is ended by its own method, which puts the player back to
    /// OnGround. Teleported instead ends through a delayed TeleportEnded call.
    /// </summary>
    public enum PlayerStates { OnGround, Jumping, Stunned, Frozen, Poison, Electrocuted, Bubbled, Burn, Teleported }
    #endregion
    #region Skills Variables

    /// <summary>
    /// Seconds a full dash (dash at ±2) stays active before CheckDashExpirationTimer drops dash
    /// back to 0 and stops the dash particles; with 0.2 a double tap lets FixedUpdate dash for
    /// roughly twelve 60 fps frames.
    /// </summary>
    public float dashExpirationDuration = 0.2f;
    /// <summary>
    /// Window after a first tap (dash at ±1) in which a second tap in the same direction promotes
    /// dash to ±2. For example, tap right at 0 s gives dash 1, and tapping right again at 0.15 s
    /// gives 2. If the second tap comes at 0.25 s, the timer has already reset dash to 0, so that
    /// tap only gives 1 again.
    /// </summary>
    public float dashAvailabilityDuration = 0.2f;

    /// <summary>
    /// Horizontal band, measured on ballDistance.x, inside which OnTriggerStay2D lets the ball pass
    /// through the player's four colliders, provided ballDistance.y is also below
    /// AvoidCollisionsWithTheBallYPoint; once the ball leaves the x band the collisions are
    /// restored.
    /// </summary>
    public float AvoidCollisionsWithTheBallStartPoint;
    public float AvoidCollisionsWithTheBallEndPoint;
    public float AvoidCollisionsWithTheBallYPoint;

    /// <summary>
    /// All four colliders must be assigned for the pass-through toggling in OnTriggerStay2D to run;
    /// they are always switched together.
    /// </summary>
    public Collider2D headCollider;
    public Collider2D bodyCollider;
    public Collider2D rightFeetCollider;
    public Collider2D leftFeetCollider;

    /// <summary>
    /// Side of the field this player defends; it mirrors dash and run animations, chooses the goal
    /// measured by GetDistanceToTheGoal, picks the power-up transform tag and the GUI power-up bar,
    /// and flips the sign tests in IsBallVisible and the trigger band in Play.
    /// </summary>
    public GameManager.SidePositions playerPosition = GameManager.SidePositions.Right;

    /// <summary>
    /// Must be assigned in the inspector; Start reads its BallController, Rigidbody2D, collider
    /// material and child particle systems from it, and GetDistances measures against its position
    /// every call.
    /// </summary>
    public GameObject ball;

    /// <summary>
    /// Base speed for dash hits on the ball in the trigger callbacks: multiplied by 12 on the
    /// ground and by 6 in the air. With kickVelocity 1.5 and dash 2, a ground hit sends the ball at
    /// x = 18.
    /// </summary>
    public float kickVelocity;
    /// <summary>
    /// Jump, speed and dash velocities are always replaced in Awake by SetPlayerStats, either from
    /// the slot or mode tables in its try block or from the level 1 row in its catch block.
    /// </summary>
    public float jumpVelocity;
    public float speedVelocity;
    public float dashVelocity;

    //Powerup
    public bool canStartThePowerUp;
    /// <summary>
    /// Makes PowerUpManagement drain the charge timer 50 times faster; with timeToPowerUp 20 the
    /// bar fills in about 0.4 s of frames instead of 20 s. In Tutorial mode the flag is cleared
    /// once the charge completes.
    /// </summary>
    public bool fastPowerUp;
    public GameObject powerUpFire;
    /// <summary>
    /// Seconds needed to charge the power-up; SetPlayerStats overwrites it, and powerUpTimer counts
    /// down from it, so it is also the divisor for the GUI bar fill.
    /// </summary>
    public float timeToPowerUp = 20f;

    //Stun
    public float maxTimeStunned = 5f;
    /// <summary>
    /// Accumulates frame time while Stunned until it reaches maxTimeStunned, then
    /// ActionStunStateEnded sets it back to 0.
    /// </summary>
    private float timeStunned;
    /// <summary>
    /// While canBeStunned is false, UpdatePlayerState subtracts frame time from
    /// timeToBeStunnedCounter; once the counter is at or below zero it re-enables stunning and
    /// reloads the counter from timeToBeStunnedAgain, so with 3 the cooldown lasts about three
    /// seconds.
    /// </summary>
    public bool canBeStunned = true;
    public float timeToBeStunnedAgain = 3f;
    public float timeToBeStunnedCounter = 3f;

    //Frozen
    private float timeFrozen;
    /// <summary>
    /// Frozen, electrocuted, burn and bubble timers all follow one pattern: UpdatePlayerState adds
    /// frame time to the time field until it reaches the max, then calls the matching end method,
    /// which zeroes the time field.
    /// </summary>
    private float maxTimeFrozen = 3f;

    //Stun User
    public int timesKickedTheUser;
    public int kicksToStunTheUser = 10;

    //Posion User
    public float maxTimePoison = 3f;
    /// <summary>
    /// Counts up to maxTimePoison while poisoned. SetPlayerNormalState jumps it straight to
    /// maxTimePoison, so the next UpdatePlayerState pass fails the less-than test and calls
    /// PosionStateEnds.
    /// </summary>
    public float timePoison;

    //Electrocuted User
    private float timeElectrocuted;
    private float maxTimeElectrocuted = 3f;

    //Burn User
    private float timeBurn;
    private float maxTimeBurn = 3f;

    //Bubble User
    private float timeBubbled;
    /// <summary>
    /// While Bubbled, UpdatePlayerState also moves the cage to 0.25 units above the player each
    /// frame, so the cage follows the floating player for these two seconds.
    /// </summary>
    private float maxTimeBubbled = 2f;
    private GameObject bubbleGameObject;

    //Components
    private FootController footControllerInTheHead;
    /// <summary>
    /// Both controllers are found by child tag in SetPlayerStats; the head one receives
    /// headshotForce and the foot one kickForce, and UpdatePlayerState reads footOnGround from the
    /// foot one.
    /// </summary>
    private FootController footControllerInTheFoot;
    #endregion

    #region Player States
    public PlayerStates playerState;
    #endregion

    #region Dash Variables

    /// <summary>
    /// Seconds spent with dash at ±2; it is compared against dashExpirationDuration and reset to 0
    /// when the dash expires.
    /// </summary>
    private float dashExpirationTimer;

    /// <summary>
    /// Seconds spent with dash at ±1; it is reset to 0 on every new tap and when the window closes.
    /// </summary>
    private float dashAvailabilityTimer;

    /// <summary>
    /// Signed tap counter kept in the range -2 to 2: negative means left and positive means right,
    /// ±1 is a first tap and ±2 a dash. A tap in the opposite direction first zeroes it, so from 1
    /// a left tap gives 0 and then -1.
    /// </summary>
    private int dash;

    #endregion

    #region Player Variables

    /// <summary>
    /// Counts down from timeToPowerUp toward zero while the user owns the power-up. The value
    /// exactly 0 marks that readiness was already signalled, so PowerUpManagement does not fire the
    /// ready effects a second time.
    /// </summary>
    private float powerUpTimer;
    /// <summary>
    /// Set once the charge completes and consumed by ActionGetReadyToPowerUp, which arms the
    /// power-up only when this flag is set.
    /// </summary>
    private bool powerUpReady;

    public FootController FootControllerInTheHead
    {
        get
        {
            return footControllerInTheHead;
        }
    }

    public FootController FootControllerInTheFoot
    {
        get
        {
            return footControllerInTheFoot;
        }
    }

    /// <summary>
    /// Cached from animator layer 0 at the start of each running FixedUpdate, before any action
    /// method runs; ActionRun, ActionStopRunning, ActionKick and ActionDash compare against this
    /// snapshot, and UpdatePlayerState reads the one left by the last FixedUpdate.
    /// </summary>
    private AnimatorStateInfo stateInfo;
    private Animator playerGrabbedAnimator;
    /// <summary>
    /// One-shot guards: the start animation plays once when the match enters Starting, and the win
    /// or lose animation plays once when the game is over until ResetFinalAnimation clears the
    /// flag.
    /// </summary>
    private bool finalAnimationPlayed;
    private bool startAnimationPlayed;

    private Rigidbody2D playerGrabbedRigidbody;

    /// <summary>
    /// Input flags written by the public Left, Right, Kick, Jump and PowerUp setters and read in
    /// FixedUpdate; the action methods clear jump, kick and power-up after acting, and the
    /// input-blocked branch of FixedUpdate clears them all.
    /// </summary>
    private bool playerInputLeft;
    private bool playerInputRight;
    private bool playerInputKick;
    private bool playerInputJump;
    private bool playerInputPowerUp;
    /// <summary>
    /// Edge detector for the direction buttons: ManageDashDirection counts a tap only while this is
    /// false and then sets it, and releasing left or right clears it, so a held button counts as
    /// one tap.
    /// </summary>
    private bool previousButtonPressed;
    /// <summary>
    /// Whichever FootController GetComponentInChildren returns first; Play toggles its
    /// headshotAllowed flag.
    /// </summary>
    private FootController headAndFootController;
    private Transform myTransform;
    /// <summary>
    /// Position captured in Start and restored by ResetPlayer.
    /// </summary>
    private Vector3 playerOriginalPosition;
    /// <summary>
    /// Ball position minus player position, recomputed by GetDistances; positive x means the ball
    /// is to the player's right.
    /// </summary>
    public Vector2 ballDistance;
    /// <summary>
    /// Last sampled position during a jump; the (-1,-1) start value fails the y &gt; 0 test in
    /// Play, so the first airborne frame only records a sample.
    /// </summary>
    private Vector2 positionInTheJump = new Vector2(-1f, -1f);
    /// <summary>
    /// Match state seen on the previous Update. It starts as Starting, so the first Playing frame
    /// after kickoff takes the reset branch in Update instead of calling Play.
    /// </summary>
    private GameManager.MatchEnum previousMatchState = GameManager.MatchEnum.Starting;

    //Particle Systems
    private ParticleSystem dashParticleSystem;
    private ParticleSystem powerUpParticleSystem;
    private ParticleSystem playerPoisonParticles;
    private ParticleSystem playerPoisonRedParticles;
    private ParticleSystem playerPoisonYellowParticles;
    private ParticleSystem electrocutedParticleSystem;
    private ParticleSystem electrocutedRedParticleSystem;
    private ParticleSystem burnParticleSystem;
    private ParticleSystem burnBlueParticleSystem;
    private ParticleSystem teleportParticles;
    private ParticleSystem teleportRedParticles;
    private ParticleSystem teleportFieldParticles;
    private ParticleSystem teleportFieldRedParticles;
    private ParticleSystem massiveThunderParticles;
    private ParticleSystem ballPowerUpParticleSystem;
    private ParticleSystem stunParticleSystem;

    private Sprite originalHeadSprite;
    private Transform powerUpTransform;
    /// <summary>
    /// Destinations used by TeleportThePlayer: the Right player is moved over the right goal and
    /// the Left player over the left goal.
    /// </summary>
    private Transform overTheRightGoalTransform;
    private Transform overTheLeftGoalTransform;

    private GameObject enemy;
    private AI enemyAI;
    private Rigidbody2D enemyRigidbody;

    /// <summary>
    /// True while the ball is inside this player's trigger and being touched. The trigger callbacks
    /// set it, while OnTriggerExit2D and the distance band in Play clear it.
    /// </summary>
    private bool ballInsideTheTrigger;
    private BallController ballController;
    private Rigidbody2D ballRigidbody;
    /// <summary>
    /// Ensures FixedUpdate snaps the ball onto powerUpTransform only once per power-up start;
    /// ActionPowerUpEnds, RestorePhysicsNormalValues and the charging branch of PowerUpManagement
    /// clear it.
    /// </summary>
    private bool ballPositioned;
    public SpriteRenderer shadow;
    /// <summary>
    /// Only the y of this point is used: DrawPlayerShadow keeps the shadow at that height and
    /// follows the player horizontally.
    /// </summary>
    private Vector2 originalShadowPoint;
    /// <summary>
    /// Result of the downward ground ray cast in UpdatePlayerState; DrawPlayerShadow and Play read
    /// whatever the most recent cast produced.
    /// </summary>
    private RaycastHit2D hit;

    private GameObject powerUpPrefab;
    /// <summary>
    /// Effect component of the instantiated power-up prefab, set in ActionStartThePowerUp and
    /// configured there with this player, side, power-up name and start position.
    /// </summary>
    public PowerUpFX powerUpFX;

    /// <summary>
    /// Subscribes to the competition manager's simulation events, which OnDestroy removes. It then
    /// picks a random team and player in test mode or when the user team is missing from the
    /// database, and loads stats.
    /// </summary>
    private void Awake()
    {
        Blackboard.Instance.competitionManager.OnLeagueSimulated += ShowSimulatedStage;
        Blackboard.Instance.competitionManager.OnTournamentSimulated += ShowSimulatedPhase;
        // This setting is application-wide, so it caps every scene at 60 frames per second, not
        // just this player.
        Application.targetFrameRate = 60;
        playerId = Blackboard.Instance.userPlayerSelectedID;
        playersTeam = Blackboard.Instance.UserTeam.ID;
        originalShadowPoint = shadow.transform.position;
        if (GameManager.Instance.testMode || !HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.Teams.Contains(Blackboard.Instance.UserTeam))
        {
            SelectRandomTeam();
            SelectRandomPlayer();
        }
        // Only finds the emblem and team-name objects for this side; it runs after the random
        // selection so both paths end with them found.
        LoadSelectedTeam();
        SetPlayerStats();

        // The inventory item is found by three tags: type, category and the element taken from the
        // selected power-up entry's private name. havePowerup gates all charging in
        // PowerUpManagement, so with quantity 0 the bar never fills.
        List<Tag> tags = new List<Tag>();
        tags.Add(new Tag("Type", "Inventory")); // Its a inventory item
        tags.Add(new Tag("Category", "Power Up")); // Its a power up type
        tags.Add(new Tag("Element", Blackboard.Instance.userPowerUpEntry["privateName"])); // This define which of the powers
        item = Blackboard.Instance.slot.GlobalInventory.GetItem(tags);
        havePowerup = item.Quantity() > 0;
    }

    private void SetPlayerStats()
    {
        // Head and foot controllers are matched by tag; if several children share a tag the last
        // one found wins, and a missing tag leaves that field null.
        FootController[] footControllers = gameObject.GetComponentsInChildren<FootController>();
        for (int i = 0; i < footControllers.Length; i++)
        {
            if (footControllers[i].gameObject.transform.tag == "Head")
            {
                footControllerInTheHead = footControllers[i];
            }
            if (footControllers[i].gameObject.transform.tag == "Foot")
            {
                footControllerInTheFoot = footControllers[i];
            }
        }
        // Slot stats are applied first, then the game mode may override them. Any exception inside
        // the block, such as a missing dictionary key, skips the rest and lands in the catch
        // block, which applies the level 1 row of the user skill table.
        try
        {
            speedVelocity = Blackboard.Instance.slot.Speed;
            jumpVelocity = Blackboard.Instance.slot.Jump;
            dashVelocity = Blackboard.Instance.slot.Dash;
            timeToPowerUp = Blackboard.Instance.slot.Power;
            footControllerInTheHead.headshotForce = Blackboard.Instance.slot.Headbutt;
            footControllerInTheFoot.kickForce = Blackboard.Instance.slot.Kick;

            switch (Blackboard.Instance.gameMode)
            {
                // TeamChallenge and Tutorial share one rule: if the slot speed is below the level
                // 5 AI speed, all six stats are replaced by the level 5 AI row. Only speed
                // decides, so a slot with Speed 4 against an AI speed of 6 loses even a higher
                // slot Jump.
                case Blackboard.GameMode.TeamChallenge:
                case Blackboard.GameMode.Tutorial:
                    const int AI_L3 = 5;
                    if (Constants.aiValues["SPEED"][AI_L3.ToString()] > Blackboard.Instance.slot.Speed)
                    {
                        speedVelocity = Constants.aiValues["SPEED"][AI_L3.ToString()];
                        jumpVelocity = Constants.aiValues["JUMP"][AI_L3.ToString()];
                        timeToPowerUp = Constants.aiValues["POWERUP"][AI_L3.ToString()];
                        dashVelocity = Constants.aiValues["DASH"][AI_L3.ToString()];
                        footControllerInTheFoot.kickForce = new Vector2(Constants.aiValues["KICK_X"][AI_L3.ToString()], Constants.aiValues["KICK_Y"][AI_L3.ToString()]);
                        footControllerInTheHead.headshotForce = new Vector2(Constants.aiValues["HEAD_X"][AI_L3.ToString()], Constants.aiValues["HEAD_Y"][AI_L3.ToString()]);
                    }
                    break;
                // Friendly mode with a negative user player ID returns early and keeps the raw
                // slot stats. Otherwise the speed, jump, dash and power-up rows are keyed by the
                // Speed skill level, and the head and kick forces by the Kick skill level, each
                // level turned into its string key.
                case Blackboard.GameMode.Friendly:
                    if (Blackboard.Instance.UserPlayer.ID < 0) return;
                    speedVelocity = Constants.userSkills["SPEED"][Blackboard.Instance.UserPlayer.CPUSkills.Speed.CurrentLevel.ToString()];
                    jumpVelocity = Constants.userSkills["JUMP"][Blackboard.Instance.UserPlayer.CPUSkills.Speed.CurrentLevel.ToString()];
                    dashVelocity = Constants.userSkills["DASH"][Blackboard.Instance.UserPlayer.CPUSkills.Speed.CurrentLevel.ToString()];
                    timeToPowerUp = Constants.userSkills["POWERUP"][Blackboard.Instance.UserPlayer.CPUSkills.Speed.CurrentLevel.ToString()];
                    footControllerInTheHead.headshotForce = new Vector2(Constants.userSkills["HEAD_X"][Blackboard.Instance.UserPlayer.CPUSkills.Kick.CurrentLevel.ToString()], Constants.userSkills["HEAD_Y"][Blackboard.Instance.UserPlayer.CPUSkills.Kick.CurrentLevel.ToString()]);
                    footControllerInTheFoot.kickForce = new Vector2(Constants.userSkills["KICK_X"][Blackboard.Instance.UserPlayer.CPUSkills.Kick.CurrentLevel.ToString()], Constants.userSkills["KICK_Y"][Blackboard.Instance.UserPlayer.CPUSkills.Kick.CurrentLevel.ToString()]);
                    break;
            }
        }
        catch (Exception e)
        {
            // Fallback row "1" of the user skill table replaces every stat, including forces
            // already set from the slot before the failure.
            Console.WriteLine("Settings User Player basic skills due to {0}", e.InnerException);
            const int AI_L1 = 1;
            speedVelocity = Constants.userSkills["SPEED"][AI_L1.ToString()];
            jumpVelocity = Constants.userSkills["JUMP"][AI_L1.ToString()];
            timeToPowerUp = Constants.userSkills["POWERUP"][AI_L1.ToString()];
            dashVelocity = Constants.userSkills["DASH"][AI_L1.ToString()];
            footControllerInTheFoot.kickForce = new Vector2(Constants.userSkills["KICK_X"][AI_L1.ToString()], Constants.userSkills["KICK_Y"][AI_L1.ToString()]);
            footControllerInTheHead.headshotForce = new Vector2(Constants.userSkills["HEAD_X"][AI_L1.ToString()], Constants.userSkills["HEAD_Y"][AI_L1.ToString()]);
        }
    }
    #endregion

    /// <summary>
    /// Removes the handlers added in Awake so the competition manager stops calling a destroyed
    /// component; the removal is skipped when the Blackboard instance is no longer valid.
    /// </summary>
    void OnDestroy()
    {
        if (Blackboard.IsInstanceValid)
        {
            Blackboard.Instance.competitionManager.OnLeagueSimulated -= ShowSimulatedStage;
            Blackboard.Instance.competitionManager.OnTournamentSimulated -= ShowSimulatedPhase;
        }
    }

    void ShowSimulatedStage()
    {
        DebugTools.Debugger.LogDebug("Simulating match day " + Blackboard.Instance.slot.CurrentLeague.CurrentStage);
    }

    void ShowSimulatedPhase()
    {
        DebugTools.Debugger.LogDebug("Simulating phase " + Blackboard.Instance.slot.CurrentTournament.CurrentPhase);
    }

    // Use this for initialization
    void Start()
    {
        if (ball == null)
            DebugTools.Debugger.LogError("Error: Ball needs a GameObject assigned!");

        // Ball components are cached once here; every later ball velocity, kinematic or state
        // change goes through these references.
        ballController = ball.GetComponent<BallController>();

        ballRigidbody = ball.GetComponent<Rigidbody2D>();

        // sharedMaterial is the physics material asset itself, so forcing bounciness to 0.88
        // changes it for every collider that shares the material, not only this ball.
        if (ball.GetComponent<Collider2D>().sharedMaterial.bounciness != 0.88f)
        {
            ball.GetComponent<Collider2D>().sharedMaterial.bounciness = 0.88f;
        }

        // Goals, over-goal transforms and the thunder particles are looked up once by tag or name.
        // The goals feed GetDistanceToTheGoal and the Rock/Smoke push in GetDistances, and the
        // transforms are teleport destinations.
        leftGoal = GameObject.FindGameObjectWithTag("Goal Left");
        rightGoal = GameObject.FindGameObjectWithTag("Goal Right");
        overTheRightGoalTransform = GameObject.Find("OverTheRightGoalTransform").transform;
        overTheLeftGoalTransform = GameObject.Find("OverTheLeftGoalTransform").transform;

        playerGrabbedRigidbody = GetComponent<Rigidbody2D>();
        playerGrabbedAnimator = GetComponentInChildren<Animator>();

        headAndFootController = gameObject.GetComponentInChildren<FootController>();

        // The enemy is optional: without an object tagged Enemy, enemyAI and enemyRigidbody stay
        // null, and each later use checks for null first.
        enemy = GameObject.FindGameObjectWithTag("Enemy");

        if (enemy != null)
        {
            enemyAI = enemy.GetComponent<AI>();
            enemyRigidbody = enemy.GetComponent<Rigidbody2D>();
        }

        // Scene-wide effect; UpdatePlayerState electrocutes this player while it plays during an
        // executing CPU power-up.
        massiveThunderParticles = GameObject.Find("ParticleMassiveThunder").GetComponent<ParticleSystem>();
        //Transform that the user player uses to this Powerups
        if (Blackboard.Instance.userPowerUpEntry != null)
        {
            // Power-ups whose private name matches these tests, exactly or by substring, start
            // from the side-specific superheadshot transform. Every other power-up starts from the
            // first "Power Up Transform" whose parent is tagged Player. With no power-up entry,
            // powerUpTransform stays unassigned.
            if (Blackboard.Instance.userPowerUpEntry["privateName"].Contains("Multishot") || Blackboard.Instance.userPowerUpEntry["privateName"].Contains("ScissorKick") || Blackboard.Instance.userPowerUpEntry["privateName"] == "Ice" || Blackboard.Instance.userPowerUpEntry["privateName"].Contains("Crossbar") || Blackboard.Instance.userPowerUpEntry["privateName"] == "Ice_MB" || Blackboard.Instance.userPowerUpEntry["privateName"] == "MassiveThunder")
            {
                if (playerPosition == GameManager.SidePositions.Left)
                {
                    powerUpTransform = GameObject.FindGameObjectWithTag("Power Up Left Superheadshot").transform;
                }
                else if (playerPosition == GameManager.SidePositions.Right)
                {
                    powerUpTransform = GameObject.FindGameObjectWithTag("Power Up Right Superheadshot").transform;
                }
            }
            else
            {
                GameObject[] powerUpTransforms = GameObject.FindGameObjectsWithTag("Power Up Transform");

                foreach (GameObject go in powerUpTransforms)
                {
                    if (go.transform.parent.tag == "Player")
                    {
                        powerUpTransform = go.transform;
                        break;
                    }
                }
            }
        }

        // Initial state: standing, spawn position recorded for ResetPlayer, and a full charge time
        // ahead.
        playerState = PlayerStates.OnGround;
        myTransform = gameObject.transform;
        playerOriginalPosition = myTransform.position;

        powerUpTimer = timeToPowerUp;

        // A break effect already in the scene for this side is reused; otherwise one is loaded
        // from Resources, and the Left copy is turned 180 degrees about Y to face the other way.
        powerUpBreak = GameObject.Find("PowerUp_Break_" + playerPosition);

        if (powerUpBreak == null)
        {
            powerUpBreak = Instantiate(Resources.Load("Prefabs/PowerUp_Break")) as GameObject;
            powerUpBreak.name = "PowerUp_Break" + playerPosition;

            if (playerPosition == GameManager.SidePositions.Left)
            {
                powerUpBreak.transform.Rotate(0, 180, 0);
            }
        }

        // Hidden until ActionStartThePowerUp shows it at the ball when the user's power-up
        // interrupts an executing CPU power-up.
        powerUpBreak.SetActive(false);

        // The user's power-up starts in Ended, the only state in which the power-up button is
        // accepted, and this side's GUI bar starts empty.
        GameManager.Instance.userPowerUpState = GameManager.PowerUpStates.Ended;
        if (playerPosition == GameManager.SidePositions.Left)
        {
            GameManager.Instance.matchGuiConfigurator.SetLeftPowerupBar(0);
        }
        else if (playerPosition == GameManager.SidePositions.Right)
        {
            GameManager.Instance.matchGuiConfigurator.SetRightPowerupBar(0);
        }

        #region Particle Systems

        // Player particle systems are bound by tag or exact object name; a later match with the
        // same name overwrites an earlier one, and a missing one leaves its field null.
        ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem ps in particleSystems)
        {
            if (ps.tag == "PowerUp Particle System")
            {
                powerUpParticleSystem = ps;
            }

            if (ps.tag == "Dash Particle System")
            {
                dashParticleSystem = ps;
            }

            if (ps.tag == "Stun Particle System")
            {
                stunParticleSystem = ps;
            }

            if (ps.name == "Particle_Poison_Player")
            {
                playerPoisonParticles = ps;
            }

            if (ps.name == "Particle_Poison_Player_Red")
            {
                playerPoisonRedParticles = ps;
            }

            if (ps.name == "Particle_Poison_Player_Yellow")
            {
                playerPoisonYellowParticles = ps;
            }

            if (ps.name == "Particle_Electrocuted")
            {
                electrocutedParticleSystem = ps;
            }

            if (ps.name == "Particle_Electrocuted_Red")
            {
                electrocutedRedParticleSystem = ps;
            }

            if (ps.name == "Particle_Burn")
            {
                burnParticleSystem = ps;
            }

            if (ps.name == "Particle_Burn_Blue")
            {
                burnBlueParticleSystem = ps;
            }

            if (ps.name == "ParticleTeleport")
            {
                teleportParticles = ps;
            }

            if (ps.name == "ParticleTeleportRed")
            {
                teleportRedParticles = ps;
            }
        }

        // The teleport field effects are scene objects, not children, so they are stopped here and
        // later moved to the player's position before playing.
        teleportFieldParticles = GameObject.Find("ParticleTeleportField").GetComponent<ParticleSystem>();
        teleportFieldParticles.Stop();
        teleportFieldRedParticles = GameObject.Find("ParticleTeleportFieldRed").GetComponent<ParticleSystem>();
        teleportFieldRedParticles.Stop();

        // On the ball, the tagged power-up aura is kept for later, and each listed effect is
        // stopped so the ball starts the match with no effect showing. The tag test comes first in
        // the else-if chain.
        particleSystems = ball.GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem ps in particleSystems)
        {
            if (ps.tag == "Ball Particle System")
            {
                ballPowerUpParticleSystem = ps;
            }

            else if (ps.name == "ParticleCircle")
            {
                ps.Stop();
            }

            else if (ps.name == "ParticleElectric")
            {
                ps.Stop();
            }

            else if (ps.name == "ParticleFire")
            {
                ps.Stop();
            }

            else if (ps.name == "ParticleFireBlue")
            {
                ps.Stop();
            }

            else if (ps.name == "ParticleLine")
            {
                ps.Stop();
            }

            else if (ps.name == "ParticleSand")
            {
                ps.Stop();
            }

            else if (ps.name == "ParticleSmokePurpure")
            {
                ps.Stop();
            }

            else if (ps.name == "ParticleThunder")
            {
                ps.Stop();
            }

            else if (ps.name == "ParticleWater")
            {
                ps.Stop();
            }

            else if (ps.name == "ShadowIce")
            {
                ps.Stop();
            }

            else if (ps.name == "ParticleEase_MB")
            {
                ps.Stop();
            }

            else if (ps.name == "ParticleEase_MB_LightBlue")
            {
                ps.Stop();
            }

            else if(ps.name == "ParticleBackFoot_MB")
			{
				ps.Stop();
			}
        }

        #endregion
        // May be null; every call on it is guarded by the Online game type check.
        onlineComponent = gameObject.GetComponent<OnlineComponent>();
    }

    /// <summary>
    /// Runs the match-state dispatcher only while the game is Running, handles the game-over
    /// transition when it is neither running nor paused, and always updates the shadow and the
    /// previous state.
    /// </summary>
    void Update()
    {
        if (GameManager.Instance.gameState == GameManager.Game.Running)
        {
            if (GameManager.Instance.matchState == GameManager.MatchEnum.Starting)
            {
                // The start animation plays only once while the match is in Starting, however many
                // frames Starting lasts.
                if (!startAnimationPlayed)
                {
                    startAnimationPlayed = true;
                    PlayStartingAnimation();
                }
            }

            else if (GameManager.Instance.matchState == GameManager.MatchEnum.Tutorial || GameManager.Instance.matchState == GameManager.MatchEnum.Playing || GameManager.Instance.matchState == GameManager.MatchEnum.SuddenDeath)
            {
                // First frame after Starting: the charge restarts from full, the ball aura stops
                // and any leftover stun ends; Play is not called on this frame.
                if (previousMatchState == GameManager.MatchEnum.Starting)
                {
                    ResetPowerUpTimer();

                    if (ballPowerUpParticleSystem.isPlaying)
                    {
                        ballPowerUpParticleSystem.Stop();
                    }

                    if (playerState == PlayerStates.Stunned)
                    {
                        UserStunned(false);
                    }
                }
                else if (GameManager.Instance.matchState == GameManager.MatchEnum.Tutorial || previousMatchState == GameManager.MatchEnum.Playing || GameManager.Instance.matchState == GameManager.MatchEnum.SuddenDeath)
                {
                    // Reached when the match is Tutorial or SuddenDeath, or was already Playing on
                    // the previous frame, so normal play logic starts on the second Playing frame.
                    Play();
                }
                else if (previousMatchState == GameManager.MatchEnum.Goal)
                {
                    // Coming back from a goal: the player is released from the ball, every active
                    // status effect is ended, and ground and charge state are refreshed.
                    playerGrabbedAnimator.StopPlayback();
                    ballController.userPlayerIsTouching(false);
                    SetPlayerNormalState();
                    UpdatePlayerState();
                }
            }
            else if (GameManager.Instance.matchState == GameManager.MatchEnum.PowerUp)
            {
                // During a power-up only distances and status timers update; Play is not called,
                // so dash taps and jump gravity pause.
                GetDistances();
                UpdatePlayerState();
            }

            else if (GameManager.Instance.matchState == GameManager.MatchEnum.Goal || GameManager.Instance.matchState == GameManager.MatchEnum.Foul)
            {
                // Runs on every Goal or Foul frame. CancelInvoke with no arguments drops every
                // pending Invoke on this component, including the power-up phases and
                // TeleportEnded, so SetPlayerNormalState calls TeleportEnded directly.
                ballController.userPlayerIsTouching(false);
                CancelInvoke();
                ActionForbidPowerUp();
                SetPlayerNormalState();
                UpdatePlayerState();
            }

            else if (GameManager.Instance.matchState == GameManager.MatchEnum.Ended)
            {
                // Once Ended, only an armed or starting power-up is cancelled and animator
                // playback is stopped; effect timers no longer advance here.
                ActionForbidPowerUp();
                playerGrabbedAnimator.StopPlayback();
            }
        }
        else if (GameManager.Instance.gameState != GameManager.Game.Paused)
        {
            // When the game is over, the match state is forced to Ended so this branch runs once;
            // the finalAnimationPlayed flag also keeps the cleanup and win or lose animation to a
            // single run.
            if (GameManager.Instance.gameState == GameManager.Game.Over && GameManager.Instance.matchState != GameManager.MatchEnum.Ended)
            {
                GameManager.Instance.matchState = GameManager.MatchEnum.Ended;
                if (!finalAnimationPlayed)
                {
                    finalAnimationPlayed = true;
                    CancelInvoke();
                    SetPlayerNormalState();
                    PlayWinOrLoseAnimation();
                }
            }
        }
        // The shadow is redrawn on every frame, even when paused, using the last ground ray hit.
        DrawPlayerShadow();


        // Recorded after all branches so the next frame can detect transitions such as Starting to
        // Playing or Goal to Playing.
        previousMatchState = GameManager.Instance.matchState;
    }

    /// <summary>
    /// Lets a new final animation play on the next game-over, since the guard set in Update
    /// otherwise stays true for this component's lifetime.
    /// </summary>
    public void ResetFinalAnimation()
    {
        finalAnimationPlayed = false;
    }

    /// <summary>
    /// Hides the break effect and stops the aura only if they exist and are active, so it can be
    /// called at any time.
    /// </summary>
    public void CleanUserPUStuff()
    {
        if (powerUpBreak != null && powerUpBreak.activeSelf)
        {
            powerUpBreak.SetActive(false);
        }

        if (powerUpParticleSystem != null && powerUpParticleSystem.isPlaying)
        {
            powerUpParticleSystem.Stop();
        }
    }

    private void PlayStartingAnimation()
    {
        // Random.Range with ints excludes the upper bound, giving 1 to 4; "D2" pads it, so 3 plays
        // "Playerstandar_wait_menu03".
        int index = UnityEngine.Random.Range(1, 5);
        playerGrabbedAnimator.Play("Base Layer.Playerstandar_wait_menu" + index.ToString("D2"));

    }

    private void PlayWinOrLoseAnimation()
    {
        GameManager.Instance.ResetTriggers(playerGrabbedAnimator);
        playerGrabbedAnimator.StopPlayback();

        if (powerUpParticleSystem.isPlaying)
        {
            powerUpParticleSystem.Stop();
        }

        // The result animation only plays when neither electrocution nor burn particles are
        // running; otherwise the method returns with triggers reset and no result clip. Both
        // bodies are made non-kinematic again before the clip.
        if (electrocutedParticleSystem.isStopped && electrocutedRedParticleSystem.isStopped && burnParticleSystem.isStopped && burnBlueParticleSystem.isStopped)
        {
            if (playerGrabbedRigidbody.isKinematic)
            {
                playerGrabbedRigidbody.isKinematic = false;
            }

            if (ballRigidbody.isKinematic)
            {
                ballRigidbody.isKinematic = false;
            }
            DebugTools.Debugger.LogDebug("Result: " + GameManager.Instance.userScore + " - " + GameManager.Instance.cpuScore);

            if (GameManager.Instance.userScore > GameManager.Instance.cpuScore)
            {
                // Win clips are numbered 01 to 06 and loser clips 01 to 03, again because the
                // upper bound is exclusive; a tied score plays Idle.
                int index = UnityEngine.Random.Range(1, 7);
                playerGrabbedAnimator.Play("Base Layer.Playerstandar_win" + index.ToString("D2"));
            }
            else if (GameManager.Instance.userScore < GameManager.Instance.cpuScore)
            {
                int index = UnityEngine.Random.Range(1, 4);
                playerGrabbedAnimator.Play("Base Layer.Playerstandar_loser" + index.ToString("D2"));
            }
            else
            {
                playerGrabbedAnimator.Play("Base Layer.Playerstandar_Idle");
            }
        }
    }

    /// <summary>
    /// Ends whichever single status effect is active through its own end method. Poison is the
    /// exception: it only pushes timePoison to its maximum, and the UpdatePlayerState call that
    /// follows in Update then ends it. In every case dash particles are stopped.
    /// </summary>
    private void SetPlayerNormalState()
    {
        if (playerState == PlayerStates.Bubbled)
        {
            GetThePlayerOutOfTheBubble();
        }
        else if (playerState == PlayerStates.Burn)
        {
            BurnStateEnds();
        }
        else if (playerState == PlayerStates.Poison)
        {
            timePoison = maxTimePoison;
        }
        else if (playerState == PlayerStates.Electrocuted)
        {
            ElectrocutionEnds();
        }
        else if (playerState == PlayerStates.Frozen)
        {
            UnfreezeThePlayer();
        }
        else if (playerState == PlayerStates.Stunned)
        {
            UserStunned(false);
        }
        else if (playerState == PlayerStates.Teleported)
        {
            // The pending delayed end is cancelled first so TeleportEnded does not run a second
            // time two seconds later.
            CancelInvoke("TeleportEnded");
            TeleportEnded();
        }

        if (dashParticleSystem.isPlaying)
        {
            dashParticleSystem.Stop();
        }
    }

    /// <summary>
    /// Charges the power-up, checks the ground, and advances stun cooldown and every status-effect
    /// timer. Both Play and the PowerUp, Goal and Foul branches of Update call it, so timers keep
    /// running outside normal play.
    /// </summary>
    private void UpdatePlayerState()
    {
        PowerUpManagement();

        // Casts straight down up to 10 units against the layers in mask 256 only. When nothing is
        // hit, the hit point stays at the origin, so the height below becomes the player's world
        // y.
        hit = Physics2D.Raycast(new Vector2(myTransform.position.x, myTransform.position.y), -Vector2.up, 10, 256);
        Debug.DrawRay(new Vector2(myTransform.position.x, myTransform.position.y), -Vector2.up * 4);

        // More than 0.45 above the hit means airborne: a jumping player whose foot reports ground
        // lands, and a grounded player whose foot left the ground switches to Jumping with the
        // jump sound.
        if ((gameObject.transform.position.y - hit.point.y) > 0.45f)
        {
            if (footControllerInTheFoot.footOnGround && playerState == PlayerStates.Jumping)
            {
                playerState = PlayerStates.OnGround;
                IsPlayerJumping = false;
            }
            else if (playerState == PlayerStates.OnGround && !footControllerInTheFoot.footOnGround)
            {
                SoundManager.Instance.playSfx("FX_Jump", 0.5f, false);
                playerState = PlayerStates.Jumping;
            }

        }
        else
        {
            // Within 0.45 of the ground, a jump or head-shot animation is told to stop and Jumping
            // becomes OnGround, so landing is detected even if the foot controller missed it.
            if (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Jump") || stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Head_Shot"))
            {
                playerGrabbedAnimator.SetTrigger("StopJumping");
            }
            if (playerState == PlayerStates.Jumping)
            {
                playerState = PlayerStates.OnGround;
                IsPlayerJumping = false;
            }
        }

        if (!canBeStunned)
        {
            if (timeToBeStunnedCounter > 0f)
            {
                timeToBeStunnedCounter -= Time.deltaTime;
            }
            else
            {
                canBeStunned = true;
                timeToBeStunnedCounter = timeToBeStunnedAgain;
            }
        }

        // A dash animation still running when a power-up begins is stopped, zeroing horizontal
        // velocity so the player does not slide during the power-up.
        if (GameManager.Instance.matchState == GameManager.MatchEnum.PowerUp)
        {
            if (playerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_dash") || playerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_dash_Back"))
            {
                ActionStopDashing();
            }
        }
        // Each status is checked separately, but only one can be current. When its time reaches
        // the limit, for example 5 s of summed frame time for a stun, the end method returns the
        // player to OnGround.
        if (playerState == PlayerStates.Stunned)
        {
            if (timeStunned < maxTimeStunned)
            {
                timeStunned += Time.deltaTime;
            }
            else
            {
                UserStunned(false);
            }
        }
        if (playerState == PlayerStates.Bubbled)
        {
            if (timeBubbled < maxTimeBubbled)
            {
                timeBubbled += Time.deltaTime;
                bubbleCage.transform.position = transform.position + Vector3.up * 0.25f;
            }
            else
            {
                GetThePlayerOutOfTheBubble();
            }
        }
        if (playerState == PlayerStates.Frozen)
        {
            if (timeFrozen < maxTimeFrozen)
            {
                timeFrozen += Time.deltaTime;
            }
            else
            {
                UnfreezeThePlayer();
            }
        }
        if (playerState == PlayerStates.Electrocuted)
        {
            if (timeElectrocuted < maxTimeElectrocuted)
            {
                timeElectrocuted += Time.deltaTime;
            }
            else
            {
                ElectrocutionEnds();
            }
        }
        if (playerState == PlayerStates.Burn)
        {
            if (timeBurn < maxTimeBurn)
            {
                timeBurn += Time.deltaTime;
            }
            else
            {
                BurnStateEnds();
            }
        }
        if (playerState == PlayerStates.Poison)
        {
            if (timePoison < maxTimePoison)
            {
                timePoison += Time.deltaTime;
            }
            else
            {
                PosionStateEnds();
            }
        }

        // While the CPU power-up executes and the thunder particles play, a grounded or jumping
        // player is electrocuted. After ElectrocutionEnds, the next pass electrocutes again if the
        // thunder is still playing.
        if (playerState == PlayerStates.OnGround || playerState == PlayerStates.Jumping)
        {
            if (GameManager.Instance.cpuPowerUpState == GameManager.PowerUpStates.Executing && massiveThunderParticles.isPlaying)
            {
                ElectrocuteThePlayer();
            }
        }
    }

    /// <summary>
    /// Scales the shadow from the height above the last ground hit; (d - d/2) is simply d/2. Above
    /// 0.6 the shadow shrinks by d/2 × 0.25 per frame while x is over 0.65. At 0.6 or below it
    /// grows by d/2 × 0.5 while x is under 0.8.
    /// </summary>
    private void DrawPlayerShadow()
    {
        float degBetween = gameObject.transform.position.y - hit.point.y;

        if (GameManager.Instance.matchState != GameManager.MatchEnum.Ended)
        {
            // Worked example: at height 1.0 the shrink step is 0.125, so a scale of 0.8 becomes
            // 0.675, then 0.55, and stops because the check runs before each step. At height 0.2
            // the grow step is 0.05 per frame, and at height 0 there is no growth.
            if (degBetween > 0.6f)
            {
                if (shadow.transform.localScale.x > 0.65)
                    shadow.transform.localScale = new Vector3(shadow.transform.localScale.x - ((degBetween - degBetween / 2.0f) * 0.25f), shadow.transform.localScale.y, shadow.transform.localScale.z - ((degBetween - degBetween / 2.0f) * 0.25f));
            }
            else
            {
                if (shadow.transform.localScale.x < 0.8)
                    shadow.transform.localScale = new Vector3(shadow.transform.localScale.x + ((degBetween - degBetween / 2.0f) * 0.5f), shadow.transform.localScale.y, shadow.transform.localScale.z + ((degBetween - degBetween / 2.0f) * 0.5f));
            }
        }
        else
            shadow.transform.localScale = Vector3.one;

        // Only x and z follow the player; y stays at the start height so the shadow remains on the
        // floor line.
        shadow.transform.position = new Vector3(gameObject.transform.position.x, originalShadowPoint.y, gameObject.transform.position.z);
    }

    /// <summary>
    /// Input acts only when the player is OnGround or Jumping, the user power-up is Ready or Ended
    /// and the game is running. During a power-up Starting phase it instead snaps the ball once.
    /// Any other case clears every input.
    /// </summary>
    void FixedUpdate()
    {
        if ((playerState == PlayerStates.OnGround || playerState == PlayerStates.Jumping) &&
            (GameManager.Instance.userPowerUpState == GameManager.PowerUpStates.Ready || GameManager.Instance.userPowerUpState == GameManager.PowerUpStates.Ended))
        {
            if (GameManager.Instance.gameState == GameManager.Game.Running)
            {
                // The snapshot is taken once per physics step, before the action methods that
                // compare against it.
                stateInfo = playerGrabbedAnimator.GetCurrentAnimatorStateInfo(0);

                if (playerInputLeft || playerInputRight)
                {
                    // At dash ±2 a real dash happens only in Playing; in Tutorial or SuddenDeath
                    // the same input just runs.
                    if (dash == -2 || dash == 2)
                    {
                        if (GameManager.Instance.matchState == GameManager.MatchEnum.Playing)
                        {
                            ActionDash();
                        }
                        else
                        {
                            ActionRun();
                        }
                    }
                    else
                    {
                        ActionRun();
                    }
                }
                else
                {
                    ActionStopRunning();
                }

                // IsPlayerJumping is set on every jump press. A grounded press jumps and an
                // airborne press plays the head shot; ActionJump and ActionHeadShot clear the jump
                // input themselves.
                if (playerInputJump)
                {
                    IsPlayerJumping = true;

                    if (playerState == PlayerStates.OnGround)
                    {
                        ActionJump();
                    }
                    else if (playerState == PlayerStates.Jumping)
                    {
                        ActionHeadShot();
                    }
                }

                // A kick while airborne after a jump press becomes a head shot; otherwise
                // ActionKick tries a ground kick and may leave the input set to retry on a later
                // step.
                if (playerInputKick)
                {
                    if (playerState == PlayerStates.Jumping && IsPlayerJumping)
                    {
                        playerGrabbedAnimator.Play("Base Layer.Playerstandar_Head_Shot");
                        playerInputKick = false;
                        Kick(false);
                    }
                    else
                    {
                        ActionKick();
                    }
                }

                if (playerInputPowerUp)
                {
                    ActionGetReadyToPowerUp();
                }
            }
        }
        else if (GameManager.Instance.userPowerUpState == GameManager.PowerUpStates.Starting && !ballPositioned && GameManager.Instance.gameState != GameManager.Game.Frozen)
        {
            // The ball is held on the power-up start point only once; ballPositioned blocks
            // repeats until the power-up ends or the physics are restored.
            ball.transform.position = powerUpTransform.position;

            ballPositioned = true;
        }
        else
        {
            // Each setter is called with false, which clears its flag whether or not input is
            // currently allowed, so no press survives into the blocked state.
            Jump(false);
            Kick(false);
            Left(false);
            Right(false);
            PowerUp(false);
        }

    }

    /// <summary>
    /// Random scores make the user always win: Next(6, 10) gives 6 to 9 against Next(1, 5) giving 1
    /// to 4. Setting timeLeft to 0 ends the clock, and tournament matches also store the scores
    /// with the user as local side.
    /// </summary>
    void WinMatch()
    {
        System.Random rnd = new System.Random();
        GameManager.Instance.userScore = (uint)rnd.Next(6, 10);
        GameManager.Instance.cpuScore = (uint)rnd.Next(1, 5);

        GameManager.Instance.timeLeft = 0;

        if (Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament)
        {
            Blackboard.Instance.slot.CurrentTournamentMatch.ScoreLocal = (int)GameManager.Instance.userScore;
            Blackboard.Instance.slot.CurrentTournamentMatch.ScoreVisitor = (int)GameManager.Instance.cpuScore;
        }
    }

    /// <summary>
    /// Mirror of WinMatch: the user gets 1 to 4 and the CPU 6 to 9, so the CPU always wins.
    /// </summary>
    void LoseMatch()
    {
        System.Random rnd = new System.Random();
        GameManager.Instance.userScore = (uint)rnd.Next(1, 5);
        GameManager.Instance.cpuScore = (uint)rnd.Next(6, 10);

        GameManager.Instance.timeLeft = 0;

        if (Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament)
        {
            Blackboard.Instance.slot.CurrentTournamentMatch.ScoreLocal = (int)GameManager.Instance.userScore;
            Blackboard.Instance.slot.CurrentTournamentMatch.ScoreVisitor = (int)GameManager.Instance.cpuScore;
        }
    }

    /// <summary>
    /// In League mode it simulates every stage from the current one to the end. With 10 stages at
    /// stage 7, that is three rounds in which the user's next match gets visitor 6 to 9 against
    /// local 1 to 4 before the competition manager simulates it. In any mode the current match then
    /// ends as a loss.
    /// </summary>
    void LoseLeague()
    {
        if (Blackboard.Instance.gameMode == Blackboard.GameMode.League)
        {
            System.Random rnd = new System.Random();
            for (int i = Blackboard.Instance.slot.CurrentLeague.Stages.Count, LEAGUE_CURRENT = Blackboard.Instance.slot.CurrentLeague.CurrentStage; LEAGUE_CURRENT < i; LEAGUE_CURRENT++)
            {
                Blackboard.Instance.competitionManager.SimulatingTheWholeLeague = true;
                Blackboard.Instance.slot.CurrentLeagueMatch = Blackboard.Instance.slot.CurrentLeague.GetNextMatchForUser();
                Blackboard.Instance.slot.CurrentLeagueMatch.ScoreVisitor = rnd.Next(6, 10);
                Blackboard.Instance.slot.CurrentLeagueMatch.ScoreLocal = rnd.Next(1, 5);
                Blackboard.Instance.competitionManager.SimulateLeague(Blackboard.Instance.slot.CurrentLeagueMatch);
                Blackboard.Instance.slot.CurrentLeagueMatch = Blackboard.Instance.slot.CurrentLeague.GetNextMatchForUser();
            }
        }
        else
        {
            DebugTools.Debugger.LogDebug("Trying to lose a league in a different mode. Losing only the current match...");
        }
        LoseMatch();
    }

    /// <summary>
    /// Same loop as LoseLeague with the score ranges swapped, so each simulated user match gives
    /// the local side 6 to 9 against 1 to 4; the current match then ends as a win.
    /// </summary>
    void WinLeague()
    {
        if (Blackboard.Instance.gameMode == Blackboard.GameMode.League)
        {
            System.Random rnd = new System.Random();
            for (int i = Blackboard.Instance.slot.CurrentLeague.Stages.Count, LEAGUE_CURRENT = Blackboard.Instance.slot.CurrentLeague.CurrentStage; LEAGUE_CURRENT < i; LEAGUE_CURRENT++)
            {
                Blackboard.Instance.competitionManager.SimulatingTheWholeLeague = true;
                Blackboard.Instance.slot.CurrentLeagueMatch = Blackboard.Instance.slot.CurrentLeague.GetNextMatchForUser();
                Blackboard.Instance.slot.CurrentLeagueMatch.ScoreLocal = rnd.Next(6, 10);
                Blackboard.Instance.slot.CurrentLeagueMatch.ScoreVisitor = rnd.Next(1, 5);
                Blackboard.Instance.competitionManager.SimulateLeague(Blackboard.Instance.slot.CurrentLeagueMatch);
                Blackboard.Instance.slot.CurrentLeagueMatch = Blackboard.Instance.slot.CurrentLeague.GetNextMatchForUser();
            }
        }
        else
        {
            DebugTools.Debugger.LogDebug("Trying to win a league in a different mode. Winning only the current match...");
        }
        WinMatch();
    }

    /// <summary>
    /// One random value from 1 to 4 is shared by both scores, so the result is always a draw.
    /// </summary>
    void DrawMatch()
    {
        System.Random rnd = new System.Random();
        int rndNumber = rnd.Next(1, 5);
        GameManager.Instance.userScore = (uint)rndNumber;
        GameManager.Instance.cpuScore = (uint)rndNumber;
        GameManager.Instance.timeLeft = 0;

        if (Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament)
        {
            Blackboard.Instance.slot.CurrentTournamentMatch.ScoreLocal = (int)GameManager.Instance.userScore;
            Blackboard.Instance.slot.CurrentTournamentMatch.ScoreVisitor = (int)GameManager.Instance.cpuScore;
        }
    }

    void SelectRandomTeam()
    {
        // Picks a team index from 0 up to, but not including, the team count, stores that team's
        // ID, and finds this side's emblem and team-name objects.
        int index = UnityEngine.Random.Range(0, HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.Teams.Count);
        playersTeam = HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.Teams[index].ID;

        if (playerPosition == GameManager.SidePositions.Left)
        {
            emblem = GameObject.FindGameObjectWithTag("Left Player Emblem");
            teamName = GameObject.FindGameObjectWithTag("Left Player Team");
        }
        else
        {
            emblem = GameObject.FindGameObjectWithTag("Right Player Emblem");
            teamName = GameObject.FindGameObjectWithTag("Right Player Team");
        }
    }

    void SelectRandomPlayer()
    {
        // Replaces the blackboard's user player with a random player taken from the opponent team.
        Blackboard.Instance.UserPlayer = Blackboard.Instance.OpponentTeam.SelectRandomPlayer();
    }

    void LoadSelectedTeam()
    {
        if (playerPosition == GameManager.SidePositions.Left)
        {
            emblem = GameObject.FindGameObjectWithTag("Left Player Emblem");
            teamName = GameObject.FindGameObjectWithTag("Left Player Team");
        }
        else
        {
            emblem = GameObject.FindGameObjectWithTag("Right Player Emblem");
            teamName = GameObject.FindGameObjectWithTag("Right Player Team");
        }
    }

    /// <summary>
    /// Ends a dash: stops playback, forces Idle, keeps only vertical velocity and stops the dash
    /// particles.
    /// </summary>
    private void ActionStopDashing()
    {
        playerGrabbedAnimator.StopPlayback();
        playerGrabbedAnimator.Play("Base Layer.Playerstandar_Idle");
        playerGrabbedRigidbody.velocity = new Vector2(0, playerGrabbedRigidbody.velocity.y);
        dashParticleSystem.Stop();
        if (Blackboard.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionStopDashing();
        }
    }

    /// <summary>
    /// Sets velocity and plays the animation only when the animator is not already in that dash
    /// clip, so the burst is applied once per dash entry. Sides are mirrored: for the Left player a
    /// dash at -2 is the backward clip, for the Right player the forward clip. Tutorial step
    /// callbacks fire only for the Left player.
    /// </summary>
    private void ActionDash()
    {
        GameManager.Instance.SprintUsedInMatch = true;

        if (playerPosition == GameManager.SidePositions.Left)
        {
            if (dash == -2)
            {
                if (stateInfo.fullPathHash != Animator.StringToHash("Base Layer.Playerstandar_dash_Back"))
                {
                    playerGrabbedAnimator.Play("Base Layer.Playerstandar_dash_Back");
                    playerGrabbedRigidbody.velocity = new Vector2(-dashVelocity, playerGrabbedRigidbody.velocity.y);

                    if (Blackboard.Instance.gameMode == Blackboard.GameMode.Tutorial)
                    {
                        GameManager.Instance.DashBackwardsDone();
                    }
                }
            }

            else if (dash == 2)
            {
                if (stateInfo.fullPathHash != Animator.StringToHash("Base Layer.Playerstandar_dash"))
                {
                    playerGrabbedAnimator.Play("Base Layer.Playerstandar_dash");
                    playerGrabbedRigidbody.velocity = new Vector2(dashVelocity, playerGrabbedRigidbody.velocity.y);

                    if (Blackboard.Instance.gameMode == Blackboard.GameMode.Tutorial)
                    {
                        GameManager.Instance.DashForwardDone();
                    }
                }
            }
        }
        else if (playerPosition == GameManager.SidePositions.Right)
        {
            if (dash == -2)
            {
                if (stateInfo.fullPathHash != Animator.StringToHash("Base Layer.Playerstandar_dash"))
                {
                    playerGrabbedAnimator.Play("Base Layer.Playerstandar_dash");
                    playerGrabbedRigidbody.velocity = new Vector2(-dashVelocity, playerGrabbedRigidbody.velocity.y);
                }
            }

            else if (dash == 2)
            {
                if (stateInfo.fullPathHash != Animator.StringToHash("Base Layer.Playerstandar_dash_Back"))
                {
                    playerGrabbedAnimator.Play("Base Layer.Playerstandar_dash_Back");
                    playerGrabbedRigidbody.velocity = new Vector2(dashVelocity, playerGrabbedRigidbody.velocity.y);

                }
            }
        }

        // The sound plays only while horizontal speed exactly equals the dash velocity, which
        // holds on the step the dash velocity was set and while nothing has changed it since.
        if (Math.Abs(playerGrabbedRigidbody.velocity.x) == Math.Abs(dashVelocity))
        {
            SoundManager.Instance.playSfx("FX_Dash");
        }

        dashParticleSystem.Play();
        if (Blackboard.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionDash();
        }
    }

    /// <summary>
    /// Left is handled first and right second, and each writes the horizontal velocity, so pressing
    /// both ends with the right-hand velocity. On the ground, run triggers are picked per side: for
    /// the Right player, moving left from Idle triggers RunForward.
    /// </summary>
    private void ActionRun()
    {

        int horizontal = 0;

        if (playerInputLeft)
        {
            horizontal = -1;
            if (playerState == PlayerStates.OnGround)
            {
                if (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Idle"))
                {
                    if (playerPosition == GameManager.SidePositions.Left)
                    {
                        playerGrabbedAnimator.SetTrigger("RunBackwards");
                    }

                    else if (playerPosition == GameManager.SidePositions.Right)
                    {
                        playerGrabbedAnimator.SetTrigger("RunForward");
                    }
                }
                else if (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run_Back"))
                {
                    if (playerPosition == GameManager.SidePositions.Right)
                    {
                        playerGrabbedAnimator.SetTrigger("RunForward");
                    }
                }
            }

            playerGrabbedRigidbody.velocity = new Vector2(horizontal * speedVelocity, playerGrabbedRigidbody.velocity.y);

            if (Blackboard.Instance.gameType == Blackboard.GameType.Online)
            {
                onlineComponent.ActionRunWithVelocity(playerGrabbedRigidbody.velocity);
            }
        }
        if (playerInputRight)
        {
            horizontal = 1;
            if (playerState == PlayerStates.OnGround)
            {
                if (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Idle"))
                {
                    if (playerPosition == GameManager.SidePositions.Left)
                    {
                        playerGrabbedAnimator.SetTrigger("RunForward");
                    }

                    else if (playerPosition == GameManager.SidePositions.Right)
                    {
                        playerGrabbedAnimator.SetTrigger("RunBackwards");
                    }
                }
                else if (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run"))
                {
                    if (playerPosition == GameManager.SidePositions.Right)
                    {
                        playerGrabbedAnimator.SetTrigger("RunBackwards");
                    }
                }
            }

            playerGrabbedRigidbody.velocity = new Vector2(horizontal * speedVelocity, playerGrabbedRigidbody.velocity.y);

            if (Blackboard.Instance.gameType == Blackboard.GameType.Online)
            {
                onlineComponent.ActionRunWithVelocity(playerGrabbedRigidbody.velocity);
            }
        }
    }

    /// <summary>
    /// Velocity is zeroed only if a run or dash clip is playing; in any other clip, such as a jump,
    /// horizontal momentum is kept.
    /// </summary>
    private void ActionStopRunning()
    {
        if (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run") || stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run_Back") || stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_dash") || stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_dash_Back"))
        {
            playerGrabbedAnimator.SetTrigger("StopRunning");
            playerGrabbedRigidbody.velocity = new Vector2(0, playerGrabbedRigidbody.velocity.y);
            if (Blackboard.Instance.gameType == Blackboard.GameType.Online)
            {
                onlineComponent.ActionStopRunning();
            }
        }
    }

    private void ActionJump()
    {
        AnimatorStateInfo stateInfo = playerGrabbedAnimator.GetCurrentAnimatorStateInfo(0);

        if (!Animator.StringToHash("Base Layer.Playerstandar_Jump").Equals(stateInfo) &&
            !Animator.StringToHash("Base Layer.Playerstandar_Head_Shot").Equals(stateInfo) &&
            !Animator.StringToHash("Base Layer.Playerstandar_Tired").Equals(stateInfo))
        {
            playerGrabbedAnimator.SetTrigger("Jump");
            // The vertical speed is replaced by jumpVelocity while horizontal speed is kept, so
            // running jumps carry their momentum.
            playerGrabbedRigidbody.velocity = new Vector2(playerGrabbedRigidbody.velocity.x, jumpVelocity);
            playerInputJump = false;
            Jump(false);
        }
        if (Blackboard.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionJump();
        }
    }

    private void ActionHeadShot()
    {
        if (playerInputJump)
        {
            playerGrabbedAnimator.Play("Base Layer.Playerstandar_Head_Shot");
            playerInputJump = false;
            Jump(false);
            if (Blackboard.Instance.gameType == Blackboard.GameType.Online)
            {
                onlineComponent.ActionHeadshot();
            }
        }
    }

    /// <summary>
    /// Kicks only from Idle or a run clip. In any other clip the kick input stays set, so a press
    /// made mid-animation fires on the first physics step that reaches one of those clips.
    /// </summary>
    private void ActionKick()
    {
        if (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Idle") || stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run") || stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run_Back"))
        {
            playerGrabbedAnimator.Play("Base Layer.Playerstandar_Foot_Shot");
            playerInputKick = false;
            Kick(false);
        }
        if (Blackboard.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionKick();
        }
    }

    /// <summary>
    /// Arms the power-up only when it is charged and the state is Ended. It switches the state to
    /// Ready, restarts the charge for the next use and shows the aura. The power-up itself starts
    /// later, when a trigger callback sees the ball while CanUseThePowerUp is true.
    /// </summary>
    private void ActionGetReadyToPowerUp()
    {

        if (GameManager.Instance.userPowerUpState == GameManager.PowerUpStates.Ended && powerUpReady)
        {
            powerUpReady = false;
            GameManager.Instance.matchGuiConfigurator.SetLeftPoweupImage(false);
            ResetPowerUpTimer();
            GameManager.Instance.userPowerUpState = GameManager.PowerUpStates.Ready;

            if (powerUpParticleSystem.isStopped)
                powerUpParticleSystem.Play();
        }

        playerInputPowerUp = false;
        if (Blackboard.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionReadyToPowerUp();
        }
    }

    /// <summary>
    /// Traps the player in a floating bubble: a gravity scale of -0.1 lifts the body slowly, and
    /// the ball is bounced back at x = -sign(vx) × 2, y = 5. For example, vx 8 gives (-2, 5); a
    /// ball with vx 0 gets x 0.
    /// </summary>
    public void GetThePlayerIntoTheBubble()
    {
        GameManager.Instance.ResetTriggers(playerGrabbedAnimator);
        SoundManager.Instance.playSfx("fx_bubble");
        playerState = PlayerStates.Bubbled;
        ballController.ballState = BallController.BallState.Normal;
        playerGrabbedRigidbody.velocity = Vector2.zero;
        playerGrabbedRigidbody.gravityScale = -0.1f;

        bubbleCage = Instantiate(Resources.Load("Prefabs/Bubble_Cage")) as GameObject;
        bubbleCage.transform.position = gameObject.transform.position + Vector3.up * 0.35f;

        playerGrabbedAnimator.StopPlayback();
        ballRigidbody.velocity = new Vector2(-Math.Sign(ballRigidbody.velocity.x) * 2, 5);
    }

    /// <summary>
    /// Restores gravity to 1.5, the normal value also used in Play. The cage sprite is hidden now
    /// and the object is destroyed one second later, leaving time for the bubble sound.
    /// </summary>
    public void GetThePlayerOutOfTheBubble()
    {
        SoundManager.Instance.playSfx("fx_bubble");
        playerState = PlayerStates.OnGround;
        ballController.ballState = BallController.BallState.Normal;
        timeBubbled = 0;
        playerGrabbedRigidbody.gravityScale = 1.5f;

        if (bubbleCage != null && bubbleCage.GetComponent<SpriteRenderer>() != null)
        {
            bubbleCage.GetComponent<SpriteRenderer>().enabled = false;
        }

        Invoke("DestroyTheBubbleCage", 1f);
    }

    public void DestroyTheBubbleCage()
    {
        Destroy(bubbleCage);
    }

    /// <summary>
    /// Pins the player by multiplying mass by 100, and ElectrocutionEnds divides it back, so the
    /// pair must run once each. An Electric ball returns to Normal, making it a one-hit effect, and
    /// the particle colour depends on whether the CPU team ID equals a specific value.
    /// </summary>
    public void ElectrocuteThePlayer()
    {
        SoundManager.Instance.playSfx("fx_electrocutado");
        playerState = PlayerStates.Electrocuted;
        ballRigidbody.velocity = new Vector2(-Math.Sign(ballRigidbody.velocity.x) * 2, 2.5f);
        playerGrabbedAnimator.StopPlayback();
        playerGrabbedRigidbody.mass *= 100;
        playerGrabbedRigidbody.velocity = Vector2.zero;

        if (ballController.ballState == BallController.BallState.Electric)
        {
            ballController.ballState = BallController.BallState.Normal;
        }

        if (GameManager.Instance.cpuPlayerAI.playersTeam == "RAY")
        {
            electrocutedRedParticleSystem.Play();
        }
        else
        {
            electrocutedParticleSystem.Play();
        }
    }

    /// <summary>
    /// Undoes only the ×100 mass from ElectrocuteThePlayer; stopping the particles here also lets
    /// PlayWinOrLoseAnimation play a result clip again.
    /// </summary>
    public void ElectrocutionEnds()
    {
        playerState = PlayerStates.OnGround;
        playerGrabbedRigidbody.mass /= 100;

        if (GameManager.Instance.cpuPlayerAI.playersTeam == "RAY")
        {
            electrocutedRedParticleSystem.Stop();
        }
        else
        {
            electrocutedParticleSystem.Stop();
        }

        timeElectrocuted = 0;
    }

    /// <summary>
    /// Pins the player like electrocution and bounces the ball back with y 2.5; a Burn ball returns
    /// to Normal, and the particle colour is picked by a specific CPU team ID.
    /// </summary>
    public void BurnThePlayer()
    {
        SoundManager.Instance.playSfx("fx_ardiendo");
        playerState = PlayerStates.Burn;
        ballRigidbody.velocity = new Vector2(-Math.Sign(ballRigidbody.velocity.x) * 2, 2.5f);
        playerGrabbedAnimator.StopPlayback();
        playerGrabbedRigidbody.mass *= 100;
        playerGrabbedRigidbody.velocity = Vector2.zero;

        if (ballController.ballState == BallController.BallState.Burn)
        {
            ballController.ballState = BallController.BallState.Normal;
        }

        if (GameManager.Instance.cpuPlayerAI.playersTeam == "VIL")
        {
            if (!burnBlueParticleSystem.isPlaying)
            {
                burnBlueParticleSystem.Play();
            }
        }
        else
        {
            if (!burnParticleSystem.isPlaying)
            {
                burnParticleSystem.Play();
            }
        }
    }

    public void BurnStateEnds()
    {
        playerState = PlayerStates.OnGround;
        // Sets mass to 50 outright instead of dividing by 100, which is the same value ResetPlayer
        // and ActionStartThePowerUp use.
        playerGrabbedRigidbody.mass = 50;

        burnBlueParticleSystem.Stop();
        burnParticleSystem.Stop();

        timeBurn = 0;
    }

    /// <summary>
    /// Stops all three poison particle variants, since only one was started. Triggers are reset,
    /// and each input setter then runs with the state already OnGround, clearing every movement
    /// flag.
    /// </summary>
    private void PosionStateEnds()
    {
        playerPoisonRedParticles.Stop();
        playerPoisonYellowParticles.Stop();
        playerPoisonParticles.Stop();
        timePoison = 0;
        playerState = PlayerStates.OnGround;
        GameManager.Instance.ResetTriggers(playerGrabbedAnimator);

        Jump(false);
        Kick(false);
        Left(false);
        Right(false);
    }

    /// <summary>
    /// Teleport is refused while a child carries a PowerUpTypeE whose object name contains
    /// "MediumHeadTele" or a PowerUpTypeC whose name contains "MultiKick"; only the first component
    /// of each type found is checked.
    /// </summary>
    private bool CanBeTeleported()
    {
        bool canBeTeleported = true;

        if ((gameObject.GetComponentInChildren<PowerUpTypeE>() != null && gameObject.GetComponentInChildren<PowerUpTypeE>().name.Contains("MediumHeadTele")) || (gameObject.GetComponentInChildren<PowerUpTypeC>() != null && gameObject.GetComponentInChildren<PowerUpTypeC>().name.Contains("MultiKick")))
        {
            canBeTeleported = false;
        }

        return canBeTeleported;
    }

    /// <summary>
    /// Removes the player for two seconds. Field particles mark the old spot for two specific CPU
    /// team IDs, child transforms are reset, and the object is deactivated and moved over its own
    /// goal. The ball is pushed toward midfield at x ±2.5, y 5.
    /// </summary>
    public void TeleportThePlayer()
    {
        playerState = PlayerStates.Teleported;

        if (GameManager.Instance.cpuPlayerAI.playersTeam == "SEV")
        {
            teleportFieldRedParticles.transform.position = myTransform.position;
            teleportFieldRedParticles.Play();
        }
        else if (GameManager.Instance.cpuPlayerAI.playersTeam == "CEL")
        {
            teleportFieldParticles.transform.position = myTransform.position;
            teleportFieldParticles.Play();
        }

        ballController.userPlayerIsTouchingTheBall = false;
        playerGrabbedAnimator.StopPlayback();

        if (playerPosition == GameManager.SidePositions.Left)
        {
            // The Left player resets every child to unit scale and world rotation identity, while
            // the Right player resets scale on all children but only the body's local rotation.
            for (int i = 0; i < myTransform.GetComponentsInChildren<Transform>().Length; i++)
            {
                Transform child = myTransform.GetComponentsInChildren<Transform>()[i];
                child.localScale = Vector3.one;
                child.rotation = Quaternion.identity;
            }
        }
        else if (playerPosition == GameManager.SidePositions.Right)
        {
            for (int i = 0; i < myTransform.GetComponentsInChildren<Transform>().Length; i++)
            {
                Transform child = myTransform.GetComponentsInChildren<Transform>()[i];
                child.localScale = Vector3.one;
                if (child.gameObject.name == "Player_Standar_Body")
                {
                    child.localRotation = Quaternion.identity;
                }
            }
        }

        gameObject.SetActive(false);

        if (playerPosition == GameManager.SidePositions.Right)
        {
            myTransform.position = overTheRightGoalTransform.position;
            ballRigidbody.velocity = new Vector2(-2.5f, 5);
        }
        else if (playerPosition == GameManager.SidePositions.Left)
        {
            myTransform.position = overTheLeftGoalTransform.position;
            ballRigidbody.velocity = new Vector2(2.5f, 5);
        }

        ballController.ballState = BallController.BallState.Normal;
        Invoke("TeleportEnded", 2);
    }

    /// <summary>
    /// Reactivates the player in Idle. Arrival particles play for the same two CPU team IDs, and
    /// the power-up aura resumes if the power-up was armed before teleporting.
    /// </summary>
    public void TeleportEnded()
    {
        playerState = PlayerStates.OnGround;
        gameObject.SetActive(true);
        playerGrabbedAnimator.Play("Base Layer.Playerstandar_Idle");

        if (GameManager.Instance.cpuPlayerAI.playersTeam == "SEV")
        {
            teleportRedParticles.Play();
        }
        else if (GameManager.Instance.cpuPlayerAI.playersTeam == "CEL")
        {
            teleportParticles.Play();
        }

        playerState = PlayerStates.OnGround;

        if (GameManager.Instance.userPowerUpState == GameManager.PowerUpStates.Ready && powerUpParticleSystem.isStopped)
        {
            powerUpParticleSystem.Play();
        }
    }

    /// <summary>
    /// Stops the player in Idle, reverses the ball's velocity so (6, -3) becomes (-6, 3), clears an
    /// Ice ball to Normal, and spawns the cage 0.1 s later at 0.35 above the player.
    /// </summary>
    public void FreezeThePlayer()
    {
        playerState = PlayerStates.Frozen;
        GameManager.Instance.ResetTriggers(playerGrabbedAnimator);

        playerGrabbedAnimator.StopPlayback();
        playerGrabbedAnimator.Play(Animator.StringToHash("Base Layer.Playerstandar_Idle"));
        playerGrabbedRigidbody.velocity = Vector2.zero;


        Invoke("InstanceTheIceCage", 0.1f);

        ballRigidbody.velocity = new Vector2(-ballRigidbody.velocity.x, -ballRigidbody.velocity.y);

        if (ballController.ballState == BallController.BallState.Ice)
        {
            ballController.ballState = BallController.BallState.Normal;
        }
    }

    private void InstanceTheIceCage()
    {
        SoundManager.Instance.playSfx("Fx_power_Ice");
        iceCage = Instantiate(Resources.Load("Prefabs/Ice_Cage")) as GameObject;
        iceCage.transform.position = gameObject.transform.position + Vector3.up * 0.35f;
    }

    /// <summary>
    /// Hides the cage sprite, plays its shatter particles and turns its collider into a trigger so
    /// it no longer blocks anything. The object is destroyed one second later, and each step checks
    /// the cage and component first.
    /// </summary>
    public void UnfreezeThePlayer()
    {
        SoundManager.Instance.playSfx("Fx_power_Ice_break");
        playerState = PlayerStates.OnGround;
        timeFrozen = 0;

        if (iceCage != null && iceCage.GetComponent<SpriteRenderer>() != null)
        {
            iceCage.GetComponent<SpriteRenderer>().enabled = false;
        }

        if (iceCage != null && iceCage.GetComponentInChildren<ParticleSystem>() != null)
        {
            iceCage.GetComponentInChildren<ParticleSystem>().Play();
        }

        if (iceCage != null && iceCage.GetComponent<PolygonCollider2D>() != null)
        {
            iceCage.GetComponent<PolygonCollider2D>().isTrigger = true;
        }

        Invoke("DestroyTheIceCage", 1f);
    }

    private void DestroyTheIceCage()
    {
        Destroy(iceCage);
    }

    /// <summary>
    /// Entry point for starting the power-up from outside; the start is delayed by 0.1 s and
    /// skipped once the match has Ended.
    /// </summary>
    public void StartThePowerUp()
    {
        if (GameManager.Instance.matchState != GameManager.MatchEnum.Ended)
        {
            Invoke("ActionStartThePowerUp", 0.1f);
        }
    }

    private GameObject powerUpBreak;
    private GameObject iceCage;
    private GameObject bubbleCage;

    private GameObject emblem;
    private GameObject teamName;
    public PlayerObject selectedPlayer;
    public string playersTeam;
    private int playerId;
    public bool havePowerup;
    public string nickname = String.Empty;
    private GameObject leftGoal;
    private GameObject rightGoal;
    private OnlineComponent onlineComponent;
    public bool UserTouchingTheCPU;

    /// <summary>
    /// Ensures one inventory item is consumed per component lifetime, however many times the
    /// power-up starts.
    /// </summary>
    private bool usedPowerup;
    InventoryItemDynamic item;
    /// <summary>
    /// Set on a jump press and cleared on landing; FixedUpdate uses it to turn an airborne kick
    /// into a head shot.
    /// </summary>
    private bool IsPlayerJumping;

    /// <summary>
    /// Launches the user's power-up: switches to Starting and PowerUp, stops the player and shows
    /// the break effect if a CPU power-up is executing. On a frozen game outside SuddenDeath it
    /// returns there, leaving those states set.
    /// </summary>
    private void ActionStartThePowerUp()
    {
        if (Blackboard.Instance.gameMode == Blackboard.GameMode.Tutorial)
        {
            GameManager.Instance.FTUEDidUsePowerUp();
        }

        if (!usedPowerup)
        {
            usedPowerup = true;
            item.Consume();
        }

        GameManager.Instance.userPowerUpState = GameManager.PowerUpStates.Starting;
        GameManager.Instance.matchState = GameManager.MatchEnum.PowerUp;

        GameManager.Instance.PowerUpUsedInMatch = true;

        playerGrabbedRigidbody.velocity = Vector2.zero;

        if (GameManager.Instance.cpuPowerUpState == GameManager.PowerUpStates.Executing)
        {
            SoundManager.Instance.playSfx("FX_PowerUp_Stop", false);
            powerUpBreak.gameObject.SetActive(true);
            powerUpBreak.transform.position = ball.transform.position;
        }

        if (GameManager.Instance.gameState == GameManager.Game.Frozen && GameManager.Instance.matchState != GameManager.MatchEnum.SuddenDeath)
        {
            return;
        }

        powerUpBreak.gameObject.SetActive(false);
        powerUpParticleSystem.Stop();

        if (Blackboard.Instance.userPowerUpEntry != null)
        {
            // These names load a side-specific prefab, so "Ice" on the Left becomes
            // "Prefabs/PowerUp_Ice_Left"; any name containing "Poison" except "MediumHeadPoison"
            // is included.
            if (Blackboard.Instance.userPowerUpEntry["privateName"] == "Ice" || Blackboard.Instance.userPowerUpEntry["privateName"] == "Ice_MB" || Blackboard.Instance.userPowerUpEntry["privateName"].Contains("Multishot_Rock") || (Blackboard.Instance.userPowerUpEntry["privateName"].Contains("Poison") && Blackboard.Instance.userPowerUpEntry["privateName"] != "MediumHeadPoison") || Blackboard.Instance.userPowerUpEntry["privateName"] == "Crossbar3")
            {
                powerUpPrefab = Instantiate(Resources.Load("Prefabs/PowerUp_" + Blackboard.Instance.userPowerUpEntry["privateName"] + "_" + playerPosition)) as GameObject;
            }
            else
            {
                powerUpPrefab = Instantiate(Resources.Load("Prefabs/PowerUp_" + Blackboard.Instance.userPowerUpEntry["privateName"])) as GameObject;

            }
            powerUpFX = powerUpPrefab.GetComponent("PowerUpFX") as PowerUpFX;
            powerUpFX.ConfigureThePowerUp(gameObject, playerPosition, Blackboard.Instance.userPowerUpEntry["privateName"], powerUpPrefab, powerUpTransform.position);
            powerUpFX.StartThePowerUp();
        }
        if (dash == 2 || dash == -2)
        {
            dash = 0;
            dashParticleSystem.Stop();
        }

        // Freezes the ball and the player in place for the wind-up. Enemy mass drops to 1 so the
        // enemy is easy to push, and own mass is forced to 50.
        ballRigidbody.velocity = Vector2.zero;
        ballRigidbody.isKinematic = true;
        playerGrabbedRigidbody.isKinematic = true;

        if (enemyRigidbody != null)
        {
            enemyRigidbody.mass = 1;
        }

        if (playerGrabbedRigidbody.mass != 50)
        {
            playerGrabbedRigidbody.mass = 50;
        }

        ballPowerUpParticleSystem.Play();
        // Timeline from this call: physics resume and the state becomes Executing after 2 s, and
        // the ending runs after 3.75 s. A Goal, Foul or Ended frame before then cancels both
        // through ActionForbidPowerUp.
        Invoke("ActionPowerUp", 2f);
        Invoke("ActionPowerUpEnds", 3.75f);

        if (Blackboard.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionStartThePowerUp();
        }

        SingletonAnalyticsManager.Instance.ResourcePowerUpUsed(Blackboard.Instance.userPowerUpEntry["id"]);
    }

    /// <summary>
    /// Releases both bodies and calls the exit handler by hand, clearing ballInsideTheTrigger when
    /// the ball starts from the field bounds and no real exit event occurs.
    /// </summary>
    private void ActionPowerUp()
    {
        ballRigidbody.isKinematic = false;
        playerGrabbedRigidbody.isKinematic = false;
        //In case that the power up comes from the bounds of the field.
        OnTriggerExit2D(ball.GetComponent<Collider2D>());
        GameManager.Instance.userPowerUpState = GameManager.PowerUpStates.Executing;

        if (Blackboard.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionPowerUp();
        }
    }

    /// <summary>
    /// Returns the match to Playing unless it is already Playing, Goal, Foul or Ended, or the CPU
    /// is starting its own power-up. Enemy mass returns to 50 only if the CPU power-up has Ended.
    /// userPowerUpState is left unchanged here.
    /// </summary>
    private void ActionPowerUpEnds()
    {
        if (GameManager.Instance.matchState != GameManager.MatchEnum.Playing &&
            GameManager.Instance.matchState != GameManager.MatchEnum.Goal &&
            GameManager.Instance.matchState != GameManager.MatchEnum.Foul &&
            GameManager.Instance.matchState != GameManager.MatchEnum.Ended &&
            GameManager.Instance.cpuPowerUpState != GameManager.PowerUpStates.Starting)
        {
            GameManager.Instance.matchState = GameManager.MatchEnum.Playing;
        }

        if (GameManager.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended && enemyRigidbody != null)
        {
            enemyRigidbody.mass = 50;
        }

        ballPositioned = false;
        powerUpParticleSystem.Stop();
        ballPowerUpParticleSystem.Stop();

        if (Blackboard.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionPowerUpEnds();
        }
    }

    /// <summary>
    /// Cancels the pending power-up phases and restores normal physics only while the power-up is
    /// Ready or Starting; an Executing one is left running. Update calls this on every Goal, Foul
    /// and Ended frame.
    /// </summary>
    private void ActionForbidPowerUp()
    {
        if (GameManager.Instance.userPowerUpState == GameManager.PowerUpStates.Ready || GameManager.Instance.userPowerUpState == GameManager.PowerUpStates.Starting)
        {
            CancelInvoke("ActionPowerUp");
            CancelInvoke("ActionPowerUpEnds");

            RestorePhysicsNormalValues();
        }

        if (Blackboard.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionForbidThePowerUp();
        }
    }

    /// <summary>
    /// Stuns the user: resets the hit counter, plays the tired clip, activates and plays the stun
    /// particles, stops any dash, and clears the input flags directly instead of through the
    /// setters.
    /// </summary>
    private void ActionStunTheUser()
    {
        SoundManager.Instance.playSfx("fx_mareado");
        playerState = PlayerStates.Stunned;
        playerGrabbedAnimator.StopPlayback();
        playerGrabbedAnimator.Play(Animator.StringToHash("Base Layer.Playerstandar_Tired"));
        playerGrabbedRigidbody.velocity = Vector2.zero;
        timesKickedTheUser = 0;

        if (!stunParticleSystem.gameObject.activeSelf)
        {
            stunParticleSystem.gameObject.SetActive(true);
        }

        stunParticleSystem.Play();

        if (dashParticleSystem.isPlaying)
        {
            dashParticleSystem.Stop();
        }

        playerInputJump = false;
        playerInputKick = false;
        playerInputRight = false;
        playerInputLeft = false;

        if (Blackboard.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionStunTheUser();
        }
    }

    /// <summary>
    /// Ends a stun: resets the timer, returns to OnGround, and deactivates the stun particles so
    /// the activeSelf check in ActionStunTheUser turns them on again next time.
    /// </summary>
    private void ActionStunStateEnded()
    {
        timeStunned = 0;
        playerState = PlayerStates.OnGround;
        playerGrabbedAnimator.SetTrigger("ReturnToNormal");
        stunParticleSystem.Stop();
        stunParticleSystem.gameObject.SetActive(false);
        if (Blackboard.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionStunStateEnded();
        }
    }

    /// <summary>
    /// While the user owns the power-up, drains the timer and sets the GUI bar to 1 - timer /
    /// timeToPowerUp; with 20 s total and 15 s left the bar shows 0.25. While charging,
    /// ballPositioned is also cleared.
    /// </summary>
    private void PowerUpManagement()
    {
        if (havePowerup)
        {
            if (powerUpTimer > 0)
            {
                if (fastPowerUp)
                {
                    powerUpTimer -= Time.deltaTime * 50;
                }
                else
                {
                    powerUpTimer -= Time.deltaTime;
                }

                if (playerPosition == GameManager.SidePositions.Left)
                {
                    GameManager.Instance.matchGuiConfigurator.SetLeftPowerupBar(1 - (powerUpTimer / timeToPowerUp));
                }
                else
                {
                    GameManager.Instance.matchGuiConfigurator.SetRightPowerupBar(1 - (powerUpTimer / timeToPowerUp));
                }

                if (ballPositioned)
                {
                    ballPositioned = false;
                }
            }
            else if (powerUpTimer != 0.0f)
            {
                if (Blackboard.Instance.gameMode == Blackboard.GameMode.Tutorial)
                {
                    fastPowerUp = false;
                }
                GameManager.Instance.TurnOnThePowerUpButtonParticles();
                powerUpReady = true;

                GameManager.Instance.matchGuiConfigurator.SetLeftPoweupImage(true);

                powerUpTimer = 0.0f;
            }
        }
    }

    /// <summary>
    /// Normal-play step: status update, a heavier fall after the jump apex, headshot permission,
    /// the ball-trigger band check and dash tap processing.
    /// </summary>
    private void Play()
    {
        UpdatePlayerState();

        if (playerState == PlayerStates.Jumping)
        {
            // The head may score only while the ball is in front of the player and the head-shot
            // clip is playing.
            if (IsBallVisible())
            {
                if (playerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Head_Shot"))
                {
                    headAndFootController.headshotAllowed = true;
                }
            }

            // After each frame above y = 0 the current height is compared with the last sample.
            // Once it stops rising, for example 1.2, 1.5 then 1.4, gravity goes from 1.5 to 2 so
            // the fall is faster than the rise. Otherwise the sample is refreshed.
            if (playerGrabbedRigidbody.transform.position.y > 0 && positionInTheJump.y > 0)
            {
                if (playerGrabbedRigidbody.transform.position.y <= positionInTheJump.y && playerGrabbedRigidbody.gravityScale == 1.5f)
                {
                    playerGrabbedRigidbody.gravityScale = 2f;
                }
                else
                {
                    positionInTheJump = new Vector2(playerGrabbedRigidbody.transform.position.x, playerGrabbedRigidbody.transform.position.y);
                }
            }
            else
            {
                positionInTheJump = new Vector2(playerGrabbedRigidbody.transform.position.x, playerGrabbedRigidbody.transform.position.y);
            }


        }

        else if (playerState == PlayerStates.OnGround)
        {
            if (playerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Playerstandar_Head_Shot"))
            {
                headAndFootController.headshotAllowed = false;
            }

            // On landing on the floor with the heavier gravity still set, velocity is zeroed and
            // gravity returns to 1.5, ready for the next jump.
            if (hit.collider != null && hit.collider.tag == "Floor" && playerGrabbedRigidbody.gravityScale == 2.0f)
            {
                playerGrabbedRigidbody.velocity = new Vector2(0, 0);
                playerGrabbedRigidbody.gravityScale = 1.5f;
            }
        }

        GetDistances();

        // ballInsideTheTrigger is kept only while the ball stays in a horizontal band around the
        // player: from -0.4 to 1 for the Left player and from -1.3 to 0 for the Right player.
        if (playerPosition == GameManager.SidePositions.Left)
        {
            if (ballDistance.x < -0.4 && ballInsideTheTrigger)
            {
                ballInsideTheTrigger = false;
            }

            else if (ballDistance.x > 1f && ballInsideTheTrigger)
            {
                ballInsideTheTrigger = false;
            }
        }
        else
        {
            if (ballDistance.x > 0 && ballInsideTheTrigger)
            {
                ballInsideTheTrigger = false;
            }

            else if (ballDistance.x < -1.3f && ballInsideTheTrigger)
            {
                ballInsideTheTrigger = false;
            }
        }

        // Dash timers expire before new taps are read, so a tap on the same frame as an expiry
        // counts from 0.
        DashPlay();
    }

    private void DashPlay()
    {
        CheckDashExpirationTimer();

        CheckDashAvailabilityTimer();

        ManageDashDirection();
    }

    private void CheckDashExpirationTimer()
    {
        if (dash == -2 || dash == 2)
        {
            if (dashExpirationTimer < dashExpirationDuration)
            {
                dashExpirationTimer += Time.deltaTime;
            }
            else
            {
                dash = 0;
                dashExpirationTimer = 0;

                dashParticleSystem.Stop();
            }
        }
        else
        {
            if (dashParticleSystem.isPlaying)
            {
                dashParticleSystem.Stop();
            }
        }
    }

    private void CheckDashAvailabilityTimer()
    {
        if (dash == -1 || dash == 1)
        {
            if (dashAvailabilityTimer < dashAvailabilityDuration)
            {
                dashAvailabilityTimer += Time.deltaTime;
            }
            else
            {
                dash = 0;
                dashAvailabilityTimer = 0;
            }
        }
    }

    /// <summary>
    /// A tap counts only on the first frame a direction is held. A left tap first zeroes a positive
    /// dash and then steps down to at least -2, and the right side mirrors this. For example, from
    /// 0 two left taps within the window give -1 then -2, and a left tap at dash 1 gives -1.
    /// </summary>
    private void ManageDashDirection()
    {
        if (playerInputLeft || playerInputRight)
        {
            if (!previousButtonPressed)
            {
                previousButtonPressed = true;

                if (dash == 1 || dash == -1)
                {
                    // A new tap restarts the availability window, so quick alternating taps never
                    // let it run out in the middle of a sequence.
                    if (dashAvailabilityTimer != 0)
                    {
                        dashAvailabilityTimer = 0;
                    }
                }

                if (playerInputLeft)
                {
                    if (dash > 0)
                    {
                        dash = 0;
                    }

                    if (dash > -2)
                    {
                        dash--;
                    }
                }

                if (playerInputRight)
                {
                    if (dash < 0)
                    {
                        dash = 0;
                    }

                    if (dash < 2)
                    {
                        dash++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns enemy mass to 50, frees both bodies from kinematic mode and allows the ball to be
    /// snapped again on the next power-up start.
    /// </summary>
    public void RestorePhysicsNormalValues()
    {
        if (enemyRigidbody != null)
        {
            enemyRigidbody.mass = 50;
        }

        ballPositioned = false;
        ballRigidbody.isKinematic = false;
        playerGrabbedRigidbody.isKinematic = false;
    }

    /// <summary>
    /// Restarts the charge from full and turns off the power-up button particles; readiness is
    /// signalled again only after a complete recharge.
    /// </summary>
    public void ResetPowerUpTimer()
    {
        powerUpTimer = timeToPowerUp;
        GameManager.Instance.TurnOffThePowerUpButtonParticles();
    }

    /// <summary>
    /// Ends every active status effect through its own method, then forces OnGround, mass 50, zero
    /// velocity, the spawn position captured in Start, the Idle clip and a non-kinematic body.
    /// </summary>
    public void ResetPlayer()
    {
        if (playerState == PlayerStates.Stunned)
        {
            UserStunned(false);
        }

        if (playerState == PlayerStates.Bubbled)
        {
            GetThePlayerOutOfTheBubble();
        }

        if (playerState == PlayerStates.Frozen)
        {
            UnfreezeThePlayer();
        }

        if (playerState == PlayerStates.Electrocuted)
        {
            ElectrocutionEnds();
        }

        if (playerState == PlayerStates.Burn)
        {
            BurnStateEnds();
        }

        if (playerState == PlayerStates.Teleported)
        {
            CancelInvoke("TeleportEnded");
            TeleportEnded();
        }

        if (playerState != PlayerStates.OnGround)
        {
            playerState = PlayerStates.OnGround;
        }

        if (playerGrabbedRigidbody.mass != 50)
        {
            playerGrabbedRigidbody.mass = 50;
        }

        playerGrabbedRigidbody.velocity = Vector3.zero;
        myTransform.position = playerOriginalPosition;
        playerGrabbedAnimator.StopPlayback();
        playerGrabbedAnimator.Play("Base Layer.Playerstandar_Idle");

        if (playerGrabbedRigidbody.isKinematic)
        {
            playerGrabbedRigidbody.isKinematic = false;
        }
    }

    /// <summary>
    /// Returns the horizontal distance to the goal this player attacks: the Left player measures to
    /// the right goal and the Right player to the left goal. Any other side value returns
    /// float.MinValue.
    /// </summary>
    public float GetDistanceToTheGoal()
    {
        if (playerPosition == GameManager.SidePositions.Left)
        {
            return Math.Abs(myTransform.position.x - rightGoal.transform.position.x);
        }
        else if (playerPosition == GameManager.SidePositions.Right)
        {
            return Math.Abs(leftGoal.transform.position.x - myTransform.position.x);
        }

        return float.MinValue;
    }

    /// <summary>
    /// Recomputes ballDistance and reports touching to the ball controller inside a box. A ball
    /// scaled above 1 uses |dx| ≤ 1.6, otherwise |dx| &lt; 0.7, and both need |dy| &lt; 1.5. For
    /// example, dx = 1.0 counts only for the enlarged ball.
    /// </summary>
    public void GetDistances()
    {
        ballDistance = new Vector2(ball.transform.position.x - myTransform.position.x, ball.transform.position.y - myTransform.position.y);

        if (ball.transform.localScale.x > 1)
        {
            if (Math.Abs(ballDistance.x) <= 1.6f && Math.Abs(ballDistance.y) < 1.5f)
            {
                ballController.userPlayerIsTouching(true);
            }
            else
            {
                ballController.userPlayerIsTouching(false);
            }
        }
        else
        {
            if (Math.Abs(ballDistance.x) < 0.7f && Math.Abs(ballDistance.y) < 1.5f)
            {
                ballController.userPlayerIsTouching(true);
            }
            else
            {
                ballController.userPlayerIsTouching(false);
            }
        }

        if (Blackboard.Instance.userPowerUpEntry != null)
        {
            // With the Rock or Smoke power-up starting, player and ball are pushed off the goal
            // mouths on every call: one unit right within 1 of the left goal, two units left
            // within 1.5 of the right goal, until they are clear.
            if (Blackboard.Instance.userPowerUpEntry["privateName"] == "Rock" || Blackboard.Instance.userPowerUpEntry["privateName"] == "Smoke")
            {
                if (Math.Abs(leftGoal.transform.position.x - myTransform.position.x) <= 1 && GameManager.Instance.userPowerUpState == GameManager.PowerUpStates.Starting)
                {
                    myTransform.position += Vector3.right * 1f;
                    ball.transform.position += Vector3.right * 1f;
                }

                if (Math.Abs(rightGoal.transform.position.x - myTransform.position.x) <= 1.5f && GameManager.Instance.userPowerUpState == GameManager.PowerUpStates.Starting)
                {
                    myTransform.position += Vector3.left * 2f;
                    ball.transform.position += Vector3.left * 2f;
                }
            }
        }
        // True when the enemy is less than 1.3 to the right, the ball is more than 0.5 to the
        // left, play is Running and Playing, and the ball is not moving left faster than 0.5.
        if (enemy != null && enemy.transform.position.x - myTransform.position.x < 1.3f && ballDistance.x < -0.5f && GameManager.Instance.gameState == GameManager.Game.Running && GameManager.Instance.matchState == GameManager.MatchEnum.Playing && ballRigidbody.velocity.x > -0.5f)
        {
            UserTouchingTheCPU = true;
        }
        else
        {
            UserTouchingTheCPU = false;
        }


    }

    /// <summary>
    /// Checks that the ball is more than 0.2 ahead in the attacking direction: dx &gt; 0.2 for the
    /// Left player and dx &lt; -0.2 for the Right player.
    /// </summary>
    private bool IsBallVisible()
    {
        float epsilon = 0.2f;

        return playerPosition == GameManager.SidePositions.Left ? ballDistance.x > epsilon : ballDistance.x < -epsilon;
    }

    /// <summary>
    /// Passing true stuns only when stunning is allowed. Any other call, including true during the
    /// cooldown, runs the stun-end routine.
    /// </summary>
    public void UserStunned(bool stunned)
    {
        if (stunned && canBeStunned)
        {
            ActionStunTheUser();
        }
        else
        {
            ActionStunStateEnded();
        }
    }

    /// <summary>
    /// Tutorial spots report movement steps by their clone names. A real ball the user is touching
    /// records this player as the last toucher along with the distance to the goal. It then reacts
    /// to any CPU ball effect and finally either launches the user's power-up or applies a dash
    /// hit.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (Blackboard.Instance.gameMode == Blackboard.GameMode.Tutorial)
        {
            if (collider.gameObject.name == "Right Spot(Clone)")
            {
                GameManager.Instance.TutorialManager.CompletedStep(HSTutorialId.TutorialId.MoveForward);
            }
            else if (collider.gameObject.name == "Left Spot(Clone)")
            {
                GameManager.Instance.TutorialManager.CompletedStep(HSTutorialId.TutorialId.MoveBackwards);
            }
        }

        if (collider.gameObject.tag == "Ball" && !collider.gameObject.GetComponent<BallController>().theBallIsFake)
        {
            if (ballController.userPlayerIsTouchingTheBall)
            {
                ballController.lastObjectThatTouchedTheBall = gameObject;
                ballController.distanceToTheGoalWhereTheBallWasTouched = GetDistanceToTheGoal();

                if(ballInsideTheTrigger == false)
                {
                ballInsideTheTrigger = true;
                }
                if (GameManager.Instance.cpuPowerUpState == GameManager.PowerUpStates.Executing || GameManager.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended)
                {
                    if (GameManager.Instance.userPowerUpState != GameManager.PowerUpStates.Executing)
                    {
                        // Only if is real size
                        if (ball.gameObject.transform.localScale.x > 2)
                        {
                            if (playerState == PlayerStates.OnGround || playerState == PlayerStates.Jumping)
                            {
                                UserStunned(true);
                            }
                        }
                        // Only if it is the hamster ball
                        else if (ball.gameObject.transform.localScale.x == 1)
                        {
                            if (Math.Abs(ballRigidbody.velocity.x) > 15 && ballController.ballState == BallController.BallState.Normal && GameManager.Instance.cpuPowerUpState == GameManager.PowerUpStates.Executing)
                            {
                                if (timesKickedTheUser < 10)
                                {
                                    timesKickedTheUser += 10;
                                }
                                else
                                {
                                    ballRigidbody.velocity = new Vector2(-ballRigidbody.velocity.x / 2, ballRigidbody.velocity.y * 2);
                                    UserStunned(true);
                                }
                            }
                        }
                    }

                    if (enemyAI != null && enemyAI.powerUpFX != null && enemyAI.powerUpFX.canStopThePowerUp)
                    {
                        enemyAI.powerUpFX.CancelThePowerUpFX();
                    }

                    // Poison does not return early; the player is poisoned, the particle variant
                    // follows the CPU power-up name, and the ball goes back to Normal. The later
                    // effect tests then exclude a poisoned player.
                    if (ballController.ballState == BallController.BallState.Poison && playerState != PlayerStates.Poison)
                    {
                        SoundManager.Instance.playSfx("fx_envenenado");
                        playerState = PlayerStates.Poison;

                        if (Blackboard.Instance.cpuPowerUpPrivateName == "MediumHeadPoison")
                        {
                            playerPoisonParticles.Play();
                        }
                        else if (Blackboard.Instance.cpuPowerUpPrivateName == "PoisonYellow")
                        {
                            playerPoisonYellowParticles.Play();
                        }
                        else
                        {
                            playerPoisonRedParticles.Play();
                        }

                        ballController.ballState = BallController.BallState.Normal;
                    }

                    // Only the first matching effect applies, and its return skips the power-up
                    // and dash handling below. Bubble is also refused while the user's power-up is
                    // Starting or Ready.
                    if (ballController.ballState == BallController.BallState.Burn && playerState != PlayerStates.Burn && playerState != PlayerStates.Stunned && playerState != PlayerStates.Poison)
                    {
                        BurnThePlayer();
                        return;
                    }

                    else if (ballController.ballState == BallController.BallState.Ice && playerState != PlayerStates.Frozen && playerState != PlayerStates.Stunned && playerState != PlayerStates.Poison)
                    {
                        FreezeThePlayer();
                        return;
                    }

                    else if (ballController.ballState == BallController.BallState.Electric && playerState != PlayerStates.Frozen && playerState != PlayerStates.Stunned && playerState != PlayerStates.Poison)
                    {
                        ElectrocuteThePlayer();
                        return;
                    }
                    else if (GameManager.Instance.userPowerUpState != GameManager.PowerUpStates.Starting && GameManager.Instance.userPowerUpState != GameManager.PowerUpStates.Ready && ballController.ballState == BallController.BallState.Bubble && playerState != PlayerStates.Frozen && playerState != PlayerStates.Stunned && playerState != PlayerStates.Poison)
                    {
                        GetThePlayerIntoTheBubble();
                        return;
                    }
                    else if (ballController.ballState == BallController.BallState.Teleport && playerState != PlayerStates.Stunned && playerState != PlayerStates.Poison && CanBeTeleported())
                    {
                        TeleportThePlayer();
                        return;
                    }
                }

                // With only the hamster-size ball, a Ready power-up starts at once on contact,
                // without the 0.1 s delay of StartThePowerUp, after the ball is stopped.
                if (CanUseThePowerUp())
                {
                    if (ballController.userPlayerIsTouchingTheBall)
                    {
                        //Power up with hamster ball and jump
                        if (ball.gameObject.transform.localScale.x == 1)
                        {
                            ballRigidbody.velocity = Vector2.zero;
                            ActionStartThePowerUp();
                        }
                    }

                }
                //Power Up end
                else if (dash == 2 || dash == -2)
                {
                    if (ballRigidbody.isKinematic == false && ballController.userPlayerIsTouchingTheBall == true)
                    {
                        if (playerState == PlayerStates.OnGround && IsBallVisible())
                        {
                            ballRigidbody.velocity = new Vector2(Mathf.Sign(dash) * kickVelocity * 12, 1);
                        }
                        else if (playerState == PlayerStates.Jumping && IsBallVisible())
                        {
                            ballRigidbody.velocity = new Vector2(Mathf.Sign(dash) * kickVelocity * 6, 1);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// True only when the player has no disabling status, the ball is Normal, the match is not at
    /// Goal or Foul, the user power-up is Ready and the CPU is not starting its own.
    /// </summary>
    private bool CanUseThePowerUp()
    {
        bool canUseThePowerUp = (!(playerState == PlayerStates.Poison || 
                                   playerState == PlayerStates.Stunned || 
                                   playerState == PlayerStates.Frozen || 
                                   playerState == PlayerStates.Electrocuted || 
                                   playerState == PlayerStates.Bubbled || 
                                   playerState == PlayerStates.Burn) && 
                                 (ballController.ballState == BallController.BallState.Normal && 
                            GameManager.Instance.matchState != GameManager.MatchEnum.Goal && 
                            GameManager.Instance.matchState != GameManager.MatchEnum.Foul && 
                            (GameManager.Instance.userPowerUpState == GameManager.PowerUpStates.Ready) && 
                            GameManager.Instance.cpuPowerUpState != GameManager.PowerUpStates.Starting));

        return canUseThePowerUp;

    }

    /// <summary>
    /// Repeats the contact logic of OnTriggerEnter2D on every physics step the ball stays inside,
    /// and also switches ball collisions with the player's colliders on or off by position.
    /// </summary>
    void OnTriggerStay2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Ball" && !collider.gameObject.GetComponent<BallController>().theBallIsFake && ballController != null && ballController.userPlayerIsTouchingTheBall)
        {
            // The body collider's ignore flag stands for all four colliders: they are ignored
            // together when the ball enters the pass-through window and restored together when it
            // leaves the x band. A ball in the x band but too high changes nothing.
            if ((ballDistance.x < AvoidCollisionsWithTheBallEndPoint) && (ballDistance.x > AvoidCollisionsWithTheBallStartPoint) && (ballDistance.y < AvoidCollisionsWithTheBallYPoint) && headCollider != null && bodyCollider != null && rightFeetCollider != null & leftFeetCollider != null && Physics2D.GetIgnoreCollision(collider, bodyCollider) == false)
            {
                Physics2D.IgnoreCollision(collider, headCollider, true);
                Physics2D.IgnoreCollision(collider, bodyCollider, true);
                Physics2D.IgnoreCollision(collider, rightFeetCollider, true);
                Physics2D.IgnoreCollision(collider, leftFeetCollider, true);
            }
            else if (ballDistance.x > AvoidCollisionsWithTheBallEndPoint || ballDistance.x < AvoidCollisionsWithTheBallStartPoint)
            {
                if (headCollider != null && bodyCollider != null && rightFeetCollider != null && leftFeetCollider != null && Physics2D.GetIgnoreCollision(collider, bodyCollider) == true)
                {
                    Physics2D.IgnoreCollision(collider, headCollider, false);
                    Physics2D.IgnoreCollision(collider, bodyCollider, false);
                    Physics2D.IgnoreCollision(collider, rightFeetCollider, false);
                    Physics2D.IgnoreCollision(collider, leftFeetCollider, false);
                }
            }
            if (ballController != null)
            {
                ballController.lastObjectThatTouchedTheBall = gameObject;
                ballController.distanceToTheGoalWhereTheBallWasTouched = GetDistanceToTheGoal();

            }
            if (ballInsideTheTrigger == false)
            {
                ballInsideTheTrigger = true;
            }
            if (GameManager.Instance.cpuPowerUpState == GameManager.PowerUpStates.Executing || GameManager.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended)
            {
                if (GameManager.Instance.userPowerUpState != GameManager.PowerUpStates.Executing)
                {
                    // Only if is real size
                    if (ball.gameObject.transform.localScale.x > 2)
                    {
                        if (playerState == PlayerStates.OnGround || playerState == PlayerStates.Jumping)
                        {
                            UserStunned(true);
                        }
                    }
                    // Only if it is the hamster ball
                    else if (ball.gameObject.transform.localScale.x == 1)
                    {
                        if (Math.Abs(ballRigidbody.velocity.x) > 15 && ballController.ballState == BallController.BallState.Normal && GameManager.Instance.cpuPowerUpState == GameManager.PowerUpStates.Executing)
                        {
                            if (timesKickedTheUser < 10)
                            {
                                timesKickedTheUser += 10;
                            }
                            else
                            {
                                ballRigidbody.velocity = new Vector2(-ballRigidbody.velocity.x / 2, ballRigidbody.velocity.y * 2);
                                UserStunned(true);
                            }
                        }
                    }
                }
            }

            // Unlike OnTriggerEnter2D, the effect handling here sits in its own block after the
            // stun checks, under the same CPU power-up condition, with the same outcome.
            if (GameManager.Instance.cpuPowerUpState == GameManager.PowerUpStates.Executing || GameManager.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended)
            {
                if (enemyAI != null && enemyAI.powerUpFX != null && enemyAI.powerUpFX.canStopThePowerUp)
                {
                    enemyAI.powerUpFX.CancelThePowerUpFX();
                }

                if (ballController.ballState == BallController.BallState.Poison && playerState != PlayerStates.Poison)
                {
                    SoundManager.Instance.playSfx("fx_envenenado");
                    playerState = PlayerStates.Poison;

                    if (Blackboard.Instance.cpuPowerUpPrivateName == "MediumHeadPoison")
                    {
                        playerPoisonParticles.Play();
                    }
                    else if (Blackboard.Instance.cpuPowerUpPrivateName == "PoisonYellow")
                    {
                        playerPoisonYellowParticles.Play();
                    }
                    else
                    {
                        playerPoisonRedParticles.Play();
                    }

                    ballController.ballState = BallController.BallState.Normal;
                }

                if (ballController.ballState == BallController.BallState.Burn && playerState != PlayerStates.Burn && playerState != PlayerStates.Stunned && playerState != PlayerStates.Poison)
                {
                    BurnThePlayer();
                    return;
                }

                else if (ballController.ballState == BallController.BallState.Ice && playerState != PlayerStates.Frozen && playerState != PlayerStates.Stunned && playerState != PlayerStates.Poison)
                {
                    FreezeThePlayer();
                    return;
                }

                else if (ballController.ballState == BallController.BallState.Electric && playerState != PlayerStates.Frozen && playerState != PlayerStates.Stunned && playerState != PlayerStates.Poison)
                {
                    ElectrocuteThePlayer();
                    return;
                }
                else if (GameManager.Instance.userPowerUpState != GameManager.PowerUpStates.Starting && GameManager.Instance.userPowerUpState != GameManager.PowerUpStates.Ready && ballController.ballState == BallController.BallState.Bubble && playerState != PlayerStates.Frozen && playerState != PlayerStates.Stunned && playerState != PlayerStates.Poison)
                {
                    GetThePlayerIntoTheBubble();
                    return;
                }
                else if (ballController.ballState == BallController.BallState.Teleport && playerState != PlayerStates.Stunned && playerState != PlayerStates.Poison && CanBeTeleported())
                {
                    TeleportThePlayer();
                    return;
                }
            }

            if (CanUseThePowerUp())
            {
                if (ballController.userPlayerIsTouchingTheBall)
                {
                    //Power up with hamster ball and jump
                    if (ball.gameObject.transform.localScale.x == 1)
                    {
                        ballRigidbody.velocity = Vector2.zero;
                        ActionStartThePowerUp();
                    }
                }
            }
            //Power Up end
            else if (dash == 2 || dash == -2)
            {
                if (ballRigidbody.isKinematic == false && ballController.userPlayerIsTouchingTheBall == true)
                {
                    if (playerState == PlayerStates.OnGround && IsBallVisible())
                    {
                        ballRigidbody.velocity = new Vector2(Mathf.Sign(dash) * kickVelocity * 12, 1);
                    }
                    else if (playerState == PlayerStates.Jumping && IsBallVisible())
                    {
                        ballRigidbody.velocity = new Vector2(Mathf.Sign(dash) * kickVelocity * 6, 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the inside flag when the ball leaves; ActionPowerUp also calls this directly with the
    /// ball's collider.
    /// </summary>
    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Ball")
        {
            if (ballInsideTheTrigger == true)
            {
                ballInsideTheTrigger = false;
            }
        }
    }

    /// <summary>
    /// Presses are stored only while TheUserCanMoveThePlayer allows it, and otherwise the left flag
    /// is cleared. Releasing also clears previousButtonPressed so the next press counts as a new
    /// dash tap.
    /// </summary>
    public void Left(bool lefted)
    {
        if (TheUserCanMoveThePlayer())
        {
            if (playerState == PlayerStates.Poison)
            {
                playerInputRight = lefted ? true : false;
            }
            else
            {
                playerInputLeft = lefted ? true : false;
            }
            if (!lefted)
            {
                previousButtonPressed = false;
            }
        }
        else
        {
            playerInputLeft = false;
        }
    }

    public void Right(bool righted)
    {
        if (TheUserCanMoveThePlayer())
        {
            if (playerState == PlayerStates.Poison)
            {
                playerInputLeft = righted ? true : false;
            }
            else
            {
                playerInputRight = righted ? true : false;
            }
            if (!righted)
            {
                previousButtonPressed = false;
            }
        }
        else
        {
            playerInputRight = false;
        }
    }

    /// <summary>
    /// Kick and Jump share the Left/Right gate; a rejected call clears only that setter's own flag.
    /// </summary>
    public void Kick(bool kicked)
    {
        if (TheUserCanMoveThePlayer())
        {
            if (playerState == PlayerStates.Poison)
            {
                playerInputJump = kicked ? true : false;
            }
            else
            {
                playerInputKick = kicked ? true : false;
            }
        }
        else
        {
            playerInputKick = false;
        }
    }

    public void Jump(bool jumped)
    {
        if (TheUserCanMoveThePlayer())
        {
            if (playerState == PlayerStates.Poison)
            {
                playerInputKick = jumped ? true : false;
            }
            else
            {
                playerInputJump = jumped ? true : false;
            }
        }
        else
        {
            playerInputJump = false;
        }
    }

    /// <summary>
    /// The power-up button is accepted only while the user power-up is Ended, which matches the
    /// arming condition in ActionGetReadyToPowerUp.
    /// </summary>
    public void PowerUp(bool poweredUp)
    {
        if (TheUserCanActivateThePowerUp())
        {
            playerInputPowerUp = poweredUp ? true : false;
        }
        else
        {
            playerInputPowerUp = false;
        }
    }

    /// <summary>
    /// Movement is allowed outside WaitingToStart, Starting, Ended, Goal and Foul, while the user
    /// power-up is Ended or Ready, and only for a grounded or jumping player.
    /// </summary>
    private bool TheUserCanMoveThePlayer()
    {
        return (GameManager.Instance.matchState != GameManager.MatchEnum.WaitingToStart &&
            GameManager.Instance.matchState != GameManager.MatchEnum.Starting &&
            GameManager.Instance.matchState != GameManager.MatchEnum.Ended &&
            GameManager.Instance.matchState != GameManager.MatchEnum.Goal &&
            GameManager.Instance.matchState != GameManager.MatchEnum.Foul &&
            (GameManager.Instance.userPowerUpState == GameManager.PowerUpStates.Ended || GameManager.Instance.userPowerUpState == GameManager.PowerUpStates.Ready) &&
            (playerState == PlayerStates.OnGround || playerState == PlayerStates.Jumping));
    }

    /// <summary>
    /// Unlike movement, this gate ignores playerState and WaitingToStart, so the button can be
    /// pressed while stunned or frozen; it only checks the match state and that the power-up is
    /// Ended.
    /// </summary>
    private bool TheUserCanActivateThePowerUp()
    {
        return (GameManager.Instance.matchState != GameManager.MatchEnum.Starting &&
            GameManager.Instance.matchState != GameManager.MatchEnum.Ended &&
            GameManager.Instance.matchState != GameManager.MatchEnum.Goal &&
            GameManager.Instance.matchState != GameManager.MatchEnum.Foul &&
            (GameManager.Instance.userPowerUpState == GameManager.PowerUpStates.Ended));
    }
}
