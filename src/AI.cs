/*
 * The CPU opponent, on the player object tagged "Enemy" (named "Player CPU"). It plays with the
 * same body, animations and feet as the user's PlayerController, driven by its own decisions:
 * it runs to the ball (staying on its own side of it), attacks with a dash for timeAttacking
 * seconds and waits timeWaiting seconds before the next attack, jumps when the ball is more than
 * minHeightToJump above it and within maxDistanceToJump, kicks a low ball in front of it and heads
 * it in the air. After scoring it may defend its goal at the kick-off (WillDefendTheKickOff). Its
 * power-up charges for timeToPowerUp seconds and goes through GameManager.cpuPowerUpState
 * (Ended -> Ready -> Starting -> Executing; the power-up effect sets it back to Ended). It can be
 * stunned by kicks and frozen by ice. Its skills come from Constants.aiValues at the levels of the
 * opponent's CPU skills.
 */
using System;
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;

/// <summary>
/// Drives a rigidbody player from per-frame decisions. Awake reads its skill values from the
/// Blackboard, and Start finds the ball, goals, user, feet forces, particles and power-up anchors
/// in the scene. Update switches on GameManager's match state: in play, Play refreshes the ball
/// distances and the air/ground state, then Decide sets intent fields (moveDirection, attacking,
/// wantsToJump, wantsToKick). FixedUpdate turns those intents into velocities and animator calls.
/// The power-up runs as a timeline of Invoke calls that shares cpuPowerUpState, matchState and the
/// ball's and players' rigidbodies with GameManager and the user's side.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class AI : MonoBehaviour
{
    #region Enumerators
    /// <summary>The sides, named as the CPU's callers compare its playerPosition.</summary>
    public static class Position
    {
        public const GameManager.SidePositions Left = GameManager.SidePositions.Left;
        public const GameManager.SidePositions Right = GameManager.SidePositions.Right;
    }

    /// <summary>
    /// OnGround and Jumping are the only states in which FixedUpdate moves the CPU; Stunned and
    /// Frozen last until UpdatePlayerState's timers reach maxTimeStunned or maxTimeFrozen.
    /// </summary>
    public enum PlayerStates { OnGround, Jumping, Stunned, Frozen }
    #endregion

    #region Skills Variables
    /// <summary>
    /// Also sets Facing: Left faces +x, Right faces -x, which flips the sign of ballDistance.x and
    /// of the dash and target offsets.
    /// </summary>
    public GameManager.SidePositions playerPosition = Position.Right;
    public string playersTeam;

    /// <summary>
    /// Awake overwrites these three in each of its paths, so Inspector values only matter before
    /// Awake runs.
    /// </summary>
    public float speedVelocity;
    public float jumpVelocity;
    public float dashVelocity;
    public float timeToPowerUp = 20f;

    [Header("Decisions")]
    public float minHeightToJump;
    /// <summary>
    /// Compared with the absolute horizontal distance, so a ball just behind the CPU can also
    /// trigger a jump; Awake replaces it with the save slot's value.
    /// </summary>
    public float maxDistanceToJump = 1f;
    /// <summary>
    /// Rest after each attack burst in Decide: when attackTimer runs out, waitTimer is set to this
    /// and no new burst starts until it reaches zero.
    /// </summary>
    public float timeWaiting;
    public float timeAttacking;
    /// <summary>
    /// x is the forward reach of a kick and y the height ceiling; Decide also uses y as the height
    /// band in which an attack burst may start.
    /// </summary>
    [SerializeField] private Vector2 kickThreshold = new Vector2(1f, 1f);
    [SerializeField] private Vector2 headshotThreshold = new Vector2(0.5f, 2f);
    [SerializeField] private float attackDistance = 2.5f;
    /// <summary>
    /// Decide's run target sits this far behind the ball: on the Right side (Facing -1) with the
    /// ball at x 2, the target is 2 - (-1 x 0.4) = 2.4.
    /// </summary>
    [SerializeField] private float distanceBehindTheBall = 0.4f;
    /// <summary>
    /// While true, the CPU heads for its starting x and starts no new attack burst, but it still
    /// jumps and kicks.
    /// </summary>
    public bool WillDefendTheKickOff;

    //Stun
    public float maxTimeStunned = 5f;
    /// <summary>
    /// Set false when a stun ends; UpdatePlayerState adds frame time to stunCooldown until it
    /// reaches timeToBeStunnedAgain and then sets it true again.
    /// </summary>
    public bool canBeStunned = true;
    public float timeToBeStunnedAgain = 3f;
    /// <summary>
    /// Zeroed whenever a stun starts.
    /// </summary>
    public int timesKickedTheCPU;
    public int kicksToStunTheCPU = 10;

    //Frozen
    public float maxTimeFrozen = 3f;

    /// <summary>
    /// Filled in Awake by child tag; if several children carry the same tag, the last one found
    /// wins. Play and UpdatePlayerState use both without a null check, so the prefab needs a "Head"
    /// and a "Foot" child.
    /// </summary>
    private FootController footControllerInTheHead;
    private FootController footControllerInTheFoot;

    public FootController FootControllerInTheHead
    {
        get { return footControllerInTheHead; }
    }

    public FootController FootControllerInTheFoot
    {
        get { return footControllerInTheFoot; }
    }
    #endregion

    #region Player Variables
    public PlayerStates playerState;
    /// <summary>
    /// Written by GetDistances each frame of play and of the PowerUp match state; x is measured
    /// along Facing, y is world height difference.
    /// </summary>
    public Vector2 ballDistance;
    public PowerUpFX powerUpFX;

    /// <summary>
    /// -1, 0 or 1 in world x, written by Decide and read by FixedUpdate.
    /// </summary>
    private int moveDirection;
    private bool attacking;
    /// <summary>
    /// One-shot requests from Decide; FixedUpdate clears each as it consumes it, even when the jump
    /// is refused because the CPU is already airborne.
    /// </summary>
    private bool wantsToJump;
    private bool wantsToKick;
    /// <summary>
    /// Counts down during an attack burst; while above zero the CPU dashes towards Facing.
    /// </summary>
    private float attackTimer;
    private float waitTimer;
    private float timeStunned;
    private float timeFrozen;
    /// <summary>
    /// Kept so Start can apply the same kick and head forces again after the feet have set their
    /// own.
    /// </summary>
    private int forcesLevel;
    private float stunCooldown;
    private float powerUpTimer;
    /// <summary>
    /// Reset on the ground so each jump plays the head shot animation at most once.
    /// </summary>
    private bool headshotDone;
    /// <summary>
    /// Makes FixedUpdate place the ball at powerUpTransform once per Starting phase; cleared by
    /// ActionPowerUpEnds and ActionForbidPowerUp.
    /// </summary>
    private bool ballPositioned;
    /// <summary>
    /// One-shot guards for the game-over and kick-off animations; ResetFinalAnimation clears the
    /// first.
    /// </summary>
    private bool finalAnimationPlayed;
    private bool startAnimationPlayed;

    private Transform myTransform;
    /// <summary>
    /// Captured in Start; the kick-off defence target and the position ResetPlayer returns to.
    /// </summary>
    private Vector3 playerOriginalPosition;
    private Rigidbody2D myRigidbody;
    private Animator animator;
    private AnimatorStateInfo stateInfo;
    private RaycastHit2D hit;

    private GameObject ball;
    private BallController ballController;
    private Rigidbody2D ballRigidbody;
    private GameObject leftGoal;
    private GameObject rightGoal;
    private Rigidbody2D userRigidbody;
    private Transform powerUpTransform;
    private GameObject powerUpBreak;
    private GameObject iceCage;

    private ParticleSystem powerUpParticleSystem;
    private ParticleSystem dashParticleSystem;
    private ParticleSystem stunParticleSystem;
    #endregion

    #region Set up
    private void Awake()
    {
        // Only children tagged "Head" or "Foot" are kept; any other FootController is ignored.
        foreach (FootController footController in GetComponentsInChildren<FootController>())
        {
            if (footController.gameObject.tag == "Head")
            {
                footControllerInTheHead = footController;
            }
            else if (footController.gameObject.tag == "Foot")
            {
                footControllerInTheFoot = footController;
            }
        }

        // Any exception while reading the Blackboard or the value table lands in the catch and
        // falls back to level 1 for every value.
        try
        {
            playersTeam = Singleton<Blackboard>.Instance.OpponentTeam.ID;
            maxDistanceToJump = Singleton<Blackboard>.Instance.slot.maxDistanceToJump;

            // Team challenges ignore the opponent's skills and use the user's level plus two for
            // all values; AIValue clamps that level, so a user level at the top of the range still
            // reads the highest entry.
            if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
            {
                AdjustTheCPUAIToTheLevel(Singleton<Blackboard>.Instance.slot.UserLevel + 2);
                return;
            }

            // Outside team challenges each skill reads its own level; the kick level drives both
            // kick and head forces, and the decisions use the average cast to int, which truncates
            // (4.8 becomes 4).
            SkillSet skills = Singleton<Blackboard>.Instance.OpponentPlayer.CPUSkills;
            speedVelocity = AIValue("SPEED", skills.Speed.CurrentLevel);
            jumpVelocity = AIValue("JUMP", skills.Jump.CurrentLevel);
            dashVelocity = AIValue("DASH", skills.Dash.CurrentLevel);
            timeToPowerUp = AIValue("POWERUP", skills.PowerUp.CurrentLevel);
            SetForces(skills.Kick.CurrentLevel);
            SetDecisions((int)skills.Average);
        }
        catch (Exception e)
        {
            Debugger.LogWarning("Setting the CPU basic skills due to " + e.Message);
            AdjustTheCPUAIToTheLevel(1);
        }
    }

    /// <summary>Every skill and decision value of the CPU from one level of Constants.aiValues (1..10).</summary>
    public void AdjustTheCPUAIToTheLevel(int level)
    {
        speedVelocity = AIValue("SPEED", level);
        jumpVelocity = AIValue("JUMP", level);
        dashVelocity = AIValue("DASH", level);
        timeToPowerUp = AIValue("POWERUP", level);
        SetForces(level);
        SetDecisions(level);
    }

    /// <summary>The kick and head forces of that level on the feet; Start puts them on again once the feet are awake.</summary>
    private void SetForces(int level)
    {
        // Stored even when the feet are missing, so Start's second call can still apply the
        // forces.
        forcesLevel = level;
        if (footControllerInTheFoot != null)
        {
            footControllerInTheFoot.kickForce = new Vector2(AIValue("KICK_X", level), AIValue("KICK_Y", level));
        }
        if (footControllerInTheHead != null)
        {
            footControllerInTheHead.headshotForce = new Vector2(AIValue("HEAD_X", level), AIValue("HEAD_Y", level));
        }
    }

    /// <summary>
    /// Only the three decision values follow the level; maxDistanceToJump keeps the slot value set
    /// in Awake.
    /// </summary>
    private void SetDecisions(int level)
    {
        minHeightToJump = AIValue("MINHEIGHTTOJUMP", level);
        timeWaiting = AIValue("TIMEWAITING", level);
        timeAttacking = AIValue("TIMEATTACKING", level);
    }

    /// <summary>
    /// The level is clamped into 1..Constants.SkillLevels and turned into the table's string key,
    /// so level 0 reads "1" and a level above the range reads the last entry.
    /// </summary>
    private static float AIValue(string key, int level)
    {
        return Constants.aiValues[key][Mathf.Clamp(level, 1, Constants.SkillLevels).ToString()];
    }

    private void Start()
    {
        // The feet wake after the CPU and take the user's kick (FootController.Awake); QualityModifier tweaks these in its Start.
        SetForces(forcesLevel);
        // The scene needs an object tagged "Ball": the next line dereferences it, and Play,
        // FixedUpdate and the power-up code use the ball every frame.
        ball = GameObject.FindGameObjectWithTag("Ball");
        ballController = ball.GetComponent<BallController>();
        ballRigidbody = ball.GetComponent<Rigidbody2D>();
        leftGoal = GameObject.FindGameObjectWithTag("Goal Left");
        rightGoal = GameObject.FindGameObjectWithTag("Goal Right");

        // The user is optional; every later use of userRigidbody checks it for null.
        GameObject user = GameObject.FindGameObjectWithTag("Player");
        if (user != null)
        {
            userRigidbody = user.GetComponent<Rigidbody2D>();
        }

        myTransform = transform;
        myRigidbody = GetComponent<Rigidbody2D>();
        animator = GetComponentInChildren<Animator>();
        playerOriginalPosition = myTransform.position;
        playerState = PlayerStates.OnGround;

        FindPowerUpTransform();
        // Particle systems are matched by tag; a missing one stays null and PlayParticles skips
        // it.
        foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
        {
            if (ps.tag == "PowerUp Particle System")
            {
                powerUpParticleSystem = ps;
            }
            else if (ps.tag == "Dash Particle System")
            {
                dashParticleSystem = ps;
            }
            else if (ps.tag == "Stun Particle System")
            {
                stunParticleSystem = ps;
            }
        }

        // A prefab is loaded only when no break object with this name exists in the scene.
        powerUpBreak = GameObject.Find("PowerUp_Break_" + playerPosition);
        UnityEngine.Object breakResource = powerUpBreak == null ? Resources.Load("Prefabs/PowerUp_Break") : null;
        if (breakResource != null)
        {
            powerUpBreak = Instantiate(breakResource) as GameObject;
            powerUpBreak.name = "PowerUp_Break" + playerPosition;
            // On the Left side the loaded effect is mirrored by a half turn around y.
            if (playerPosition == GameManager.SidePositions.Left)
            {
                powerUpBreak.transform.Rotate(0, 180, 0);
            }
        }
        if (powerUpBreak != null)
        {
            powerUpBreak.SetActive(false);
        }

        // Charging starts from a full timer and an empty bar, with the CPU's power-up marked
        // Ended.
        powerUpTimer = timeToPowerUp;
        GameManager.Instance.cpuPowerUpState = GameManager.PowerUpStates.Ended;
        SetPowerUpBar(0);
    }

    /// <summary>The shot power-ups start over the goal line, the others in front of the CPU's head.</summary>
    private void FindPowerUpTransform()
    {
        // A missing name becomes empty so the Contains checks cannot throw; empty matches none of
        // the shot names and takes the search below.
        string powerUp = Singleton<Blackboard>.Instance.cpuPowerUpPrivateName ?? string.Empty;
        // These power-ups use the side's Superheadshot marker.
        if (powerUp.Contains("Multishot") || powerUp.Contains("ScissorKick") || powerUp.Contains("Crossbar") || powerUp == "Ice" || powerUp == "Ice_MB" || powerUp == "MassiveThunder")
        {
            GameObject go = GameObject.FindGameObjectWithTag(playerPosition == GameManager.SidePositions.Left ? "Power Up Left Superheadshot" : "Power Up Right Superheadshot");
            powerUpTransform = go != null ? go.transform : null;
        }
        else
        {
            // Otherwise the first "Power Up Transform" whose parent is tagged "Enemy" is used.
            foreach (GameObject go in GameObject.FindGameObjectsWithTag("Power Up Transform"))
            {
                if (go.transform.parent != null && go.transform.parent.tag == "Enemy")
                {
                    powerUpTransform = go.transform;
                    break;
                }
            }
        }
        // With no marker found, the power-up starts at the CPU itself.
        if (powerUpTransform == null)
        {
            powerUpTransform = transform;
        }
    }
    #endregion

    #region Loop
    private void Update()
    {
        GameManager gameManager = GameManager.Instance;

        // Only a running game drives the CPU; the other game states are handled once, at game
        // over.
        if (gameManager.gameState == GameManager.Game.Running)
        {
            switch (gameManager.matchState)
            {
                case GameManager.MatchEnum.Starting:
                    if (!startAnimationPlayed)
                    {
                        startAnimationPlayed = true;
                        // Random.Range with ints excludes the top, so this picks one of
                        // wait_menu01 to wait_menu04.
                        animator.Play("Base Layer.Playerstandar_wait_menu" + UnityEngine.Random.Range(1, 5).ToString("D2"));
                    }
                    break;
                case GameManager.MatchEnum.Playing:
                case GameManager.MatchEnum.SuddenDeath:
                case GameManager.MatchEnum.Tutorial:
                    Play();
                    break;
                // During a power-up the CPU still measures the ball, charges and counts its stun
                // and freeze timers, but makes no decisions.
                case GameManager.MatchEnum.PowerUp:
                    GetDistances();
                    UpdatePlayerState();
                    StopDeciding();
                    break;
                // After a goal or foul: the ball no longer counts as touched, a Ready or Starting
                // power-up is cancelled, any stun or freeze ends and all intents clear, repeated
                // every frame of the pause.
                case GameManager.MatchEnum.Goal:
                case GameManager.MatchEnum.Foul:
                    ballController.cpuPlayerIsTouching(false);
                    ActionForbidPowerUp();
                    SetPlayerNormalState();
                    StopDeciding();
                    break;
            }
        }
        else if (gameManager.gameState == GameManager.Game.Over && !finalAnimationPlayed)
        {
            // CancelInvoke drops all pending invokes on this component, including the power-up
            // timeline and the ice cage.
            finalAnimationPlayed = true;
            CancelInvoke();
            SetPlayerNormalState();
            StopDeciding();
            PlayWinOrLoseAnimation();
        }
    }

    private void FixedUpdate()
    {
        GameManager gameManager = GameManager.Instance;

        // Moves only when the CPU is free (OnGround or Jumping) and its power-up is Ready or
        // Ended; during Starting and Executing its own motion is left to the power-up.
        if ((playerState == PlayerStates.OnGround || playerState == PlayerStates.Jumping) &&
            (gameManager.cpuPowerUpState == GameManager.PowerUpStates.Ready || gameManager.cpuPowerUpState == GameManager.PowerUpStates.Ended))
        {
            if (gameManager.gameState != GameManager.Game.Running)
            {
                return;
            }

            // Cached for this step's ActionRun, ActionJump and ActionKick checks.
            stateInfo = animator.GetCurrentAnimatorStateInfo(0);

            if (moveDirection != 0)
            {
                ActionRun();
            }
            else
            {
                ActionStopRunning();
            }

            if (wantsToJump)
            {
                wantsToJump = false;
                if (playerState == PlayerStates.OnGround)
                {
                    ActionJump();
                }
            }

            if (wantsToKick)
            {
                wantsToKick = false;
                ActionKick();
            }
        }
        else if (gameManager.cpuPowerUpState == GameManager.PowerUpStates.Starting && !ballPositioned && gameManager.gameState != GameManager.Game.Frozen)
        {
            ball.transform.position = powerUpTransform.position;
            ballPositioned = true;
        }
    }

    private void Play()
    {
        // The air/ground state is updated before the distances, and both before deciding.
        UpdatePlayerState();
        GetDistances();

        if (playerState == PlayerStates.OnGround)
        {
            headshotDone = false;
            // Head forces stay switched off on the ground unless the head shot animation is still
            // playing.
            if (animator.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Playerstandar_Head_Shot"))
            {
                footControllerInTheHead.headshotAllowed = false;
            }
            Decide();
        }
        else if (playerState == PlayerStates.Jumping)
        {
            // In the air the head shot animation starts once per jump when the ball is close in
            // front and below the height limit.
            if (!headshotDone && CanHeadshot)
            {
                headshotDone = true;
                animator.Play("Base Layer.Playerstandar_Head_Shot");
            }
            // The head applies force only while the ball is more than 0.2 in front and the head
            // shot animation plays.
            if (IsBallVisible() && animator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Head_Shot"))
            {
                footControllerInTheHead.headshotAllowed = true;
            }
        }
        else
        {
            StopDeciding();
        }
    }
    #endregion

    #region Decisions
    /// <summary>
    /// Left side yields +1, Right side -1; multiplying by it turns world x into forward distance.
    /// </summary>
    private int Facing
    {
        get { return playerPosition == GameManager.SidePositions.Left ? 1 : -1; }
    }

    /// <summary>
    /// Example: with minHeightToJump 1.2 and maxDistanceToJump 1, a ball 1.5 above and 0.6 to
    /// either side triggers a jump.
    /// </summary>
    private bool ShouldJump
    {
        get { return ballDistance.y > minHeightToJump && Mathf.Abs(ballDistance.x) < maxDistanceToJump; }
    }

    private bool CanKick
    {
        // Only a ball strictly in front (0 < x < 1 by default) counts; any ball lower than y 1,
        // however far below, passes the height check.
        get { return ballDistance.x > 0 && ballDistance.x < kickThreshold.x && ballDistance.y < kickThreshold.y; }
    }

    private bool CanHeadshot
    {
        get { return ballDistance.x > 0 && ballDistance.x < headshotThreshold.x && ballDistance.y < headshotThreshold.y; }
    }

    /// <summary>
    /// One decision on the ground: use the power-up on the ball, else go to the ball (or home while
    /// defending the kick-off), attack in bursts, jump to a high ball and kick a low one in front.
    /// </summary>
    private void Decide()
    {
        // Using the power-up has priority: when the CPU touches the ball and may use it, the ball
        // is stopped, the power-up starts and no other decision is made this frame.
        if (ballController.cpuPlayerIsTouchingTheBall && CanUseThePowerUp())
        {
            ballRigidbody.velocity = Vector2.zero;
            ActionStartThePowerUp();
            StopDeciding();
            return;
        }

        // The target is the point behind the ball along Facing, or the starting x while defending
        // the kick-off.
        float targetX = WillDefendTheKickOff ? playerOriginalPosition.x : ball.transform.position.x - Facing * distanceBehindTheBall;
        float toTarget = targetX - myTransform.position.x;
        // Within 0.1 of the target the CPU stands still: toTarget -0.05 gives 0, -0.3 gives -1.
        moveDirection = Mathf.Abs(toTarget) > 0.1f ? Math.Sign(toTarget) : 0;

        // Burst cycle: attack, then wait, then attack again only when the ball is within
        // attackDistance in front and within the kick height band. With timeAttacking 1 and
        // timeWaiting 2 the CPU dashes for up to one second and then rests for at least two.
        if (attackTimer > 0)
        {
            attackTimer -= Time.deltaTime;
            if (attackTimer <= 0)
            {
                waitTimer = timeWaiting;
            }
        }
        else if (waitTimer > 0)
        {
            waitTimer -= Time.deltaTime;
        }
        else if (!WillDefendTheKickOff && ballDistance.x > 0 && ballDistance.x < attackDistance && Mathf.Abs(ballDistance.y) < kickThreshold.y)
        {
            attackTimer = timeAttacking;
        }

        // A jump request wins over a kick in the same frame.
        if (ShouldJump)
        {
            wantsToJump = true;
        }
        else if (CanKick)
        {
            wantsToKick = true;
        }
        // It dashes only with no kick requested, a burst running and movement towards Facing;
        // running away from the ball never dashes.
        attacking = !wantsToKick && attackTimer > 0 && moveDirection == Facing;
    }

    private void StopDeciding()
    {
        // The attack and wait timers are kept, so a burst resumes counting when decisions start
        // again.
        moveDirection = 0;
        attacking = false;
        wantsToJump = false;
        wantsToKick = false;
    }

    private bool IsBallVisible()
    {
        // A ball more than 0.2 in front; a ball above or behind does not count.
        return ballDistance.x > 0.2f;
    }

    /// <summary>The ball seen by the CPU: x is positive in front of it (towards the user's goal).</summary>
    public void GetDistances()
    {
        // Example: on the Right side (Facing -1) with the CPU at x 3 and the ball at x 2, x = (2 -
        // 3) x -1 = 1, so the ball is one unit in front.
        ballDistance = new Vector2((ball.transform.position.x - myTransform.position.x) * Facing, ball.transform.position.y - myTransform.position.y);

        // A ball scaled above 1 counts as touched from further away; touching also needs it within
        // 1.5 in height.
        float reach = ball.transform.localScale.x > 1 ? 1.6f : 0.7f;
        ballController.cpuPlayerIsTouching(Mathf.Abs(ballDistance.x) < reach && Mathf.Abs(ballDistance.y) < 1.5f);
    }

    public float GetDistanceToTheGoal()
    {
        // The goal on the other side: a Left CPU measures to the right goal. Only the x gap
        // counts.
        GameObject goal = playerPosition == GameManager.SidePositions.Left ? rightGoal : leftGoal;
        return Math.Abs(goal.transform.position.x - myTransform.position.x);
    }
    #endregion

    #region Actions
    private bool IsIdleOrRunning
    {
        get
        {
            // Each state name is hashed on every call and compared with the cached stateInfo.
            return stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Idle") ||
                   stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run") ||
                   stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run_Back");
        }
    }

    private bool IsDashing
    {
        get { return stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_dash"); }
    }

    /// <summary>Runs, or dashes forward while attacking; a kick in progress is not cut.</summary>
    private void ActionRun()
    {
        bool forward = moveDirection == Facing;

        // A dash starts or continues only on the ground from idle, run or dash, so a kick, jump or
        // head shot animation is not cut.
        if (attacking && playerState == PlayerStates.OnGround && (IsDashing || IsIdleOrRunning))
        {
            // Animation, sound and particles start only on entering the dash.
            if (!IsDashing)
            {
                animator.Play("Base Layer.Playerstandar_dash");
                SoundManager.Instance.playSfx("FX_Dash");
                PlayParticles(dashParticleSystem, true);
            }
            myRigidbody.velocity = new Vector2(moveDirection * dashVelocity, myRigidbody.velocity.y);
            return;
        }

        // Not attacking: any dash ends first, so the checks below see Idle.
        ActionStopDashing();
        // The run trigger fires only from idle or from the run in the other direction: moving
        // forward while run_Back plays sets RunForward, while a forward run already playing is
        // left alone.
        if (playerState == PlayerStates.OnGround && (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Idle") ||
            stateInfo.fullPathHash == Animator.StringToHash(forward ? "Base Layer.Playerstandar_run_Back" : "Base Layer.Playerstandar_run")))
        {
            animator.SetTrigger(forward ? "RunForward" : "RunBackwards");
        }
        myRigidbody.velocity = new Vector2(moveDirection * speedVelocity, myRigidbody.velocity.y);
    }

    private void ActionStopRunning()
    {
        ActionStopDashing();
        // StopRunning fires only from a run animation, but horizontal speed is zeroed in any case.
        if (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run") || stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run_Back"))
        {
            animator.SetTrigger("StopRunning");
        }
        myRigidbody.velocity = new Vector2(0, myRigidbody.velocity.y);
    }

    private void ActionStopDashing()
    {
        if (IsDashing)
        {
            animator.Play("Base Layer.Playerstandar_Idle");
            // stateInfo is read again so the rest of this FixedUpdate sees Idle instead of the
            // dash.
            stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        }
        PlayParticles(dashParticleSystem, false);
    }

    private void ActionJump()
    {
        // No new jump while the jump, head shot or tired animation plays, even if the state is
        // OnGround.
        if (stateInfo.fullPathHash != Animator.StringToHash("Base Layer.Playerstandar_Jump") &&
            stateInfo.fullPathHash != Animator.StringToHash("Base Layer.Playerstandar_Head_Shot") &&
            stateInfo.fullPathHash != Animator.StringToHash("Base Layer.Playerstandar_Tired"))
        {
            animator.SetTrigger("Jump");
            myRigidbody.velocity = new Vector2(myRigidbody.velocity.x, jumpVelocity);
        }
    }

    private void ActionKick()
    {
        // A kick starts only from idle or running, so it never interrupts a dash, jump or another
        // kick.
        if (IsIdleOrRunning)
        {
            animator.Play("Base Layer.Playerstandar_Foot_Shot");
        }
    }

    private void PlayWinOrLoseAnimation()
    {
        GameManager.Instance.ResetTriggers(animator);
        // The body is made dynamic again in case the game ended during a power-up.
        myRigidbody.isKinematic = false;

        if (GameManager.Instance.cpuScore > GameManager.Instance.userScore)
        {
            // Random.Range(1, 7) picks win01 to win06; the loser range below picks loser01 to
            // loser03.
            animator.Play("Base Layer.Playerstandar_win" + UnityEngine.Random.Range(1, 7).ToString("D2"));
        }
        else if (GameManager.Instance.cpuScore < GameManager.Instance.userScore)
        {
            animator.Play("Base Layer.Playerstandar_loser" + UnityEngine.Random.Range(1, 4).ToString("D2"));
        }
        else
        {
            animator.Play("Base Layer.Playerstandar_Idle");
        }
    }

    private static void PlayParticles(ParticleSystem particles, bool play)
    {
        // Nothing happens for a missing system, or when it is already playing or stopped as asked.
        if (particles == null || particles.isPlaying == play)
        {
            return;
        }
        if (play)
        {
            particles.Play();
        }
        else
        {
            particles.Stop();
        }
    }
    #endregion

    #region States
    private void UpdatePlayerState()
    {
        // The power-up charges here, so it only charges while Play or the PowerUp match state
        // runs.
        PowerUpManagement();

        // A ray of length 10 straight down that hits only colliders on the layer in mask 256
        // (layer 8). With no hit, hit.point is (0, 0), so the height is then measured from y 0.
        hit = Physics2D.Raycast(new Vector2(myTransform.position.x, myTransform.position.y), -Vector2.up, 10, 256);

        // More than 0.45 above the hit point the foot contact decides: on the ground while Jumping
        // means landed, off the ground while OnGround means a jump began.
        if ((myTransform.position.y - hit.point.y) > 0.45f)
        {
            if (footControllerInTheFoot.footOnGround && playerState == PlayerStates.Jumping)
            {
                playerState = PlayerStates.OnGround;
            }
            else if (playerState == PlayerStates.OnGround && !footControllerInTheFoot.footOnGround)
            {
                SoundManager.Instance.playSfx("FX_Jump", 0.5f, false);
                playerState = PlayerStates.Jumping;
            }
        }
        else
        {
            // Close to the ground any jump or head shot animation is ended and the state returns
            // to OnGround.
            int current = animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
            if (current == Animator.StringToHash("Base Layer.Playerstandar_Jump") || current == Animator.StringToHash("Base Layer.Playerstandar_Head_Shot"))
            {
                animator.SetTrigger("StopJumping");
            }
            if (playerState == PlayerStates.Jumping)
            {
                playerState = PlayerStates.OnGround;
            }
        }

        // Cooldown after a stun: at timeToBeStunnedAgain 3 the CPU can be stunned again three
        // seconds after the last stun ended.
        if (!canBeStunned)
        {
            stunCooldown += Time.deltaTime;
            if (stunCooldown >= timeToBeStunnedAgain)
            {
                canBeStunned = true;
                stunCooldown = 0;
            }
        }

        // Stun and freeze end by time, measured only while this method runs.
        if (playerState == PlayerStates.Stunned)
        {
            timeStunned += Time.deltaTime;
            if (timeStunned >= maxTimeStunned)
            {
                CPUStunned(false);
            }
        }
        else if (playerState == PlayerStates.Frozen)
        {
            timeFrozen += Time.deltaTime;
            if (timeFrozen >= maxTimeFrozen)
            {
                UnfreezeThePlayer();
            }
        }
    }

    private void SetPlayerNormalState()
    {
        if (playerState == PlayerStates.Stunned)
        {
            CPUStunned(false);
        }
        else if (playerState == PlayerStates.Frozen)
        {
            UnfreezeThePlayer();
        }
        PlayParticles(dashParticleSystem, false);
    }

    /// <summary>Stuns the CPU (kicked too often, hit by the giant ball) unless it was stunned a moment ago; false ends the stun.</summary>
    public void CPUStunned(bool stunned)
    {
        if (stunned)
        {
            // During the cooldown a new stun is ignored.
            if (!canBeStunned)
            {
                return;
            }
            SoundManager.Instance.playSfx("fx_mareado");
            playerState = PlayerStates.Stunned;
            timeStunned = 0;
            timesKickedTheCPU = 0;
            StopDeciding();
            animator.StopPlayback();
            animator.Play(Animator.StringToHash("Base Layer.Playerstandar_Tired"));
            myRigidbody.velocity = Vector2.zero;
            if (stunParticleSystem != null)
            {
                stunParticleSystem.gameObject.SetActive(true);
                stunParticleSystem.Play();
            }
        }
        else
        {
            timeStunned = 0;
            playerState = PlayerStates.OnGround;
            // Ending a stun starts the cooldown, also when the stun is ended early by a goal, a
            // foul or a reset.
            canBeStunned = false;
            animator.SetTrigger("ReturnToNormal");
            if (stunParticleSystem != null)
            {
                stunParticleSystem.Stop();
                stunParticleSystem.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Unlike a stun, a freeze has no cooldown. The cage appears 0.1 seconds later through Invoke,
    /// so UnfreezeThePlayer cancels that call in case the freeze ends first.
    /// </summary>
    public void FreezeThePlayer()
    {
        playerState = PlayerStates.Frozen;
        timeFrozen = 0;
        StopDeciding();
        GameManager.Instance.ResetTriggers(animator);
        animator.StopPlayback();
        animator.Play(Animator.StringToHash("Base Layer.Playerstandar_Idle"));
        myRigidbody.velocity = Vector2.zero;
        Invoke("InstanceTheIceCage", 0.1f);
    }

    private void InstanceTheIceCage()
    {
        SoundManager.Instance.playSfx("Fx_power_Ice");
        iceCage = Instantiate(Resources.Load("Prefabs/Ice_Cage")) as GameObject;
        // The cage is placed 0.35 above the CPU's pivot.
        iceCage.transform.position = myTransform.position + Vector3.up * 0.35f;
    }

    private void UnfreezeThePlayer()
    {
        SoundManager.Instance.playSfx("Fx_power_Ice_break");
        playerState = PlayerStates.OnGround;
        timeFrozen = 0;
        CancelInvoke("InstanceTheIceCage");
        if (iceCage != null)
        {
            // The cage is removed one second after the CPU is free.
            Destroy(iceCage, 1f);
        }
    }

    /// <summary>The user's power shots on the CPU: the giant ball stuns, ice freezes, the other effects stun it.</summary>
    private void BallContact(Collider2D collider)
    {
        // Other colliders and fake balls are ignored.
        if (collider.gameObject.tag != "Ball" || collider.gameObject.GetComponent<BallController>().theBallIsFake)
        {
            return;
        }

        // The CPU becomes the ball's last toucher, with -1 as the distance to the goal.
        ballController.lastObjectThatTouchedTheBall = gameObject;
        ballController.distanceToTheGoalWhereTheBallWasTouched = -1;

        GameManager gameManager = GameManager.Instance;
        // Effects apply only while the user's power-up is Executing or Ended, not while it is
        // Ready or Starting.
        if (gameManager.userPowerUpState != GameManager.PowerUpStates.Executing && gameManager.userPowerUpState != GameManager.PowerUpStates.Ended)
        {
            return;
        }

        // A user power-up that allows it is cancelled on contact.
        PowerUpFX userPowerUpFX = gameManager.playerUserController != null ? gameManager.playerUserController.powerUpFX : null;
        if (userPowerUpFX != null && userPowerUpFX.canStopThePowerUp)
        {
            userPowerUpFX.CancelThePowerUpFX();
        }

        // A stunned or frozen CPU takes no second effect; this also keeps OnTriggerStay from
        // applying one on every physics step.
        if (playerState != PlayerStates.OnGround && playerState != PlayerStates.Jumping)
        {
            return;
        }

        // A ball scaled above 2 stuns, whatever its state.
        if (ball.transform.localScale.x > 2)
        {
            CPUStunned(true);
        }
        else if (ballController.ballState == BallController.BallState.Ice)
        {
            // The ice is used up: the ball turns normal, bounces back with its velocity reversed,
            // and the CPU freezes.
            ballController.ballState = BallController.BallState.Normal;
            ballRigidbody.velocity = -ballRigidbody.velocity;
            FreezeThePlayer();
        }
        else if (ballController.ballState == BallController.BallState.Burn || ballController.ballState == BallController.BallState.Electric ||
                 ballController.ballState == BallController.BallState.Bubble || ballController.ballState == BallController.BallState.Poison)
        {
            // Each of these states is used up on contact, so one charged ball stuns once.
            ballController.ballState = BallController.BallState.Normal;
            CPUStunned(true);
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        BallContact(collider);
    }

    /// <summary>
    /// Stay also checks contact, so a charged ball already inside the trigger takes effect as soon
    /// as the user's power-up state allows it.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collider)
    {
        BallContact(collider);
    }
    #endregion

    #region Power Up
    private void PowerUpManagement()
    {
        // Charges only when the CPU has a power-up and its state is Ended; Ready, Starting and
        // Executing pause the timer.
        if (string.IsNullOrEmpty(Singleton<Blackboard>.Instance.cpuPowerUpPrivateName) || GameManager.Instance.cpuPowerUpState != GameManager.PowerUpStates.Ended)
        {
            return;
        }

        if (powerUpTimer > 0)
        {
            powerUpTimer -= Time.deltaTime;
            // Example: with timeToPowerUp 20 and 15 seconds left, the bar is 1 - 15/20 = 0.25;
            // once the timer drops to zero or below it reads 1.
            SetPowerUpBar(1 - Mathf.Max(powerUpTimer, 0) / timeToPowerUp);
        }
        else
        {
            // The timer is refilled now, so the next charge starts from full once the state is
            // back to Ended.
            ResetPowerUpTimer();
            GameManager.Instance.cpuPowerUpState = GameManager.PowerUpStates.Ready;
            PlayParticles(powerUpParticleSystem, true);
        }
    }

    private void SetPowerUpBar(float fill)
    {
        // Without a match GUI there is no bar to fill; the charge goes on.
        MatchGUIConfigurator configurator = GameManager.Instance.matchGuiConfigurator;
        if (configurator == null)
        {
            return;
        }
        if (playerPosition == GameManager.SidePositions.Left)
        {
            configurator.SetLeftPowerupBar(fill);
        }
        else
        {
            configurator.SetRightPowerupBar(fill);
        }
    }

    private bool CanUseThePowerUp()
    {
        GameManager gameManager = GameManager.Instance;
        // Needs a free CPU, a normal ball at exactly scale 1, no goal or foul in progress, a Ready
        // power-up and a user power-up that is not starting.
        return (playerState == PlayerStates.OnGround || playerState == PlayerStates.Jumping) &&
               ballController.ballState == BallController.BallState.Normal &&
               ball.transform.localScale.x == 1 &&
               gameManager.matchState != GameManager.MatchEnum.Goal &&
               gameManager.matchState != GameManager.MatchEnum.Foul &&
               gameManager.cpuPowerUpState == GameManager.PowerUpStates.Ready &&
               gameManager.userPowerUpState != GameManager.PowerUpStates.Starting;
    }

    public void ResetPowerUpTimer()
    {
        powerUpTimer = timeToPowerUp;
    }

    /// <summary>Starts the power-up again once the game is no longer frozen (GameManager.Pause).</summary>
    public void StartThePowerUp()
    {
        // Not after the match has ended; the start is delayed 0.1 seconds through Invoke.
        if (GameManager.Instance.matchState != GameManager.MatchEnum.Ended)
        {
            Invoke("ActionStartThePowerUp", 0.1f);
        }
    }

    /// <summary>
    /// Holds the ball and launches the team's power-up. Starting it while the user's power shot is
    /// executing breaks that shot: the game freezes for a moment and then starts the CPU's again.
    /// </summary>
    private void ActionStartThePowerUp()
    {
        GameManager gameManager = GameManager.Instance;
        // Starting plus the PowerUp match state stop the decisions in Update and let FixedUpdate
        // place the ball at the launch point.
        gameManager.cpuPowerUpState = GameManager.PowerUpStates.Starting;
        gameManager.matchState = GameManager.MatchEnum.PowerUp;
        myRigidbody.velocity = Vector2.zero;

        if (gameManager.userPowerUpState == GameManager.PowerUpStates.Executing)
        {
            SoundManager.Instance.playSfx("FX_PowerUp_Stop", false);
            if (powerUpBreak != null)
            {
                powerUpBreak.SetActive(true);
                powerUpBreak.transform.position = ball.transform.position;
            }
            // Returns without launching; cpuPowerUpState stays Starting and the power-up is not
            // instantiated here.
            gameManager.StartCoroutine(gameManager.Pause());
            return;
        }

        if (powerUpBreak != null)
        {
            powerUpBreak.SetActive(false);
        }
        PlayParticles(powerUpParticleSystem, false);

        string powerUpName = Singleton<Blackboard>.Instance.cpuPowerUpPrivateName;
        // Side-specific prefabs get the side in their name: "Ice" on the Left loads
        // "Prefabs/PowerUp_Ice_Left". "MediumHeadPoison" is not side-specific.
        bool sided = powerUpName == "Ice" || powerUpName == "Ice_MB" || powerUpName.Contains("Multishot_Rock") || (powerUpName.Contains("Poison") && powerUpName != "MediumHeadPoison") || powerUpName == "Crossbar3";
        GameObject powerUpPrefab = Instantiate(Resources.Load("Prefabs/PowerUp_" + powerUpName + (sided ? "_" + playerPosition : ""))) as GameObject;
        powerUpFX = powerUpPrefab.GetComponent("PowerUpFX") as PowerUpFX;
        powerUpFX.ConfigureThePowerUp(gameObject, playerPosition, powerUpName, powerUpPrefab, powerUpTransform.position);
        powerUpFX.StartThePowerUp();

        ballRigidbody.velocity = Vector2.zero;
        // The ball and the CPU are held still while the power-up plays; the CPU becomes heavy (50)
        // and the user light (1).
        ballRigidbody.isKinematic = true;
        myRigidbody.isKinematic = true;
        myRigidbody.mass = 50;
        if (userRigidbody != null)
        {
            userRigidbody.mass = 1;
        }

        // Timeline: after 2 seconds the ball and CPU are released and the state becomes Executing;
        // after 3.75 seconds the match returns to play.
        Invoke("ActionPowerUp", 2f);
        Invoke("ActionPowerUpEnds", 3.75f);
    }

    private void ActionPowerUp()
    {
        ballRigidbody.isKinematic = false;
        myRigidbody.isKinematic = false;
        GameManager.Instance.cpuPowerUpState = GameManager.PowerUpStates.Executing;
    }

    private void ActionPowerUpEnds()
    {
        GameManager gameManager = GameManager.Instance;
        // Play resumes only from other states such as PowerUp; a goal, foul or end is left in
        // place, and so is a user power-up that is starting.
        if (gameManager.matchState != GameManager.MatchEnum.Playing &&
            gameManager.matchState != GameManager.MatchEnum.Goal &&
            gameManager.matchState != GameManager.MatchEnum.Foul &&
            gameManager.matchState != GameManager.MatchEnum.Ended &&
            gameManager.userPowerUpState != GameManager.PowerUpStates.Starting)
        {
            gameManager.matchState = GameManager.MatchEnum.Playing;
        }

        // The user's weight is restored only when the user's own power-up has ended.
        if (gameManager.userPowerUpState == GameManager.PowerUpStates.Ended && userRigidbody != null)
        {
            userRigidbody.mass = 50;
        }
        ballPositioned = false;
    }

    private void ActionForbidPowerUp()
    {
        GameManager.PowerUpStates state = GameManager.Instance.cpuPowerUpState;
        // Only a Ready or Starting power-up is cancelled: its pending timeline stops and the
        // bodies and masses are released, but cpuPowerUpState itself is not changed.
        if (state == GameManager.PowerUpStates.Ready || state == GameManager.PowerUpStates.Starting)
        {
            CancelInvoke("ActionStartThePowerUp");
            CancelInvoke("ActionPowerUp");
            CancelInvoke("ActionPowerUpEnds");
            if (userRigidbody != null)
            {
                userRigidbody.mass = 50;
            }
            ballPositioned = false;
            ballRigidbody.isKinematic = false;
            myRigidbody.isKinematic = false;
        }
    }

    public void CleanAIPUStuff()
    {
        if (powerUpBreak != null && powerUpBreak.activeSelf)
        {
            powerUpBreak.SetActive(false);
        }
        PlayParticles(powerUpParticleSystem, false);
    }
    #endregion

    #region Reset
    public void ResetPlayer()
    {
        // Any stun or freeze ends first (which starts the stun cooldown), then the state is forced
        // to OnGround and the burst timers are zeroed so play starts with a fresh decision.
        SetPlayerNormalState();
        StopDeciding();
        playerState = PlayerStates.OnGround;
        attackTimer = 0;
        waitTimer = 0;
        // Restores the normal mass and a dynamic body in case a power-up was still holding them.
        myRigidbody.mass = 50;
        myRigidbody.velocity = Vector2.zero;
        myRigidbody.isKinematic = false;
        myTransform.position = playerOriginalPosition;
        animator.StopPlayback();
        animator.Play("Base Layer.Playerstandar_Idle");
    }

    public void ResetFinalAnimation()
    {
        // Lets the win or lose animation play again at the next game over.
        finalAnimationPlayed = false;
    }
    #endregion
}
