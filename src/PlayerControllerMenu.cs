using UnityEngine;
using ElmeNex.Core.Utils;
using System.Collections;
using System.Linq;
using System;
using DebugTools;

/// <summary>
/// In this MonoBehaviour are contained all the methods which are related to manage the player controller and the player itself.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class PlayerControllerMenu : MonoBehaviour
{
    #region Properties

    /// <summary>
    /// If it is enable, the player will be displayed certain information concerning the balance in the game.
    /// </summary>
    public bool activateOnGui;

    // The position of the player.
    // Left player and Right Player
    private enum Position
    {
        Left = 1,
        Right = -1
    }

    // The states of the player in the game
    public enum PlayerStates
    {
        OnGround,
        Jumping
    }
    /// <summary>
    /// The position of the player.
    /// </summary>
    [SerializeField]
    private Position _position;
    /// <summary>
    /// The position limit to fix the character.
    /// 
    /// </summary>
    public Transform limitPosition;

    #region [MyRegion]
    [SerializeField]
    private Vector2 _movementThreshold = new Vector2(.5f, 4f);

    [SerializeField]
    private Vector2 _kickThreshold = new Vector2(2f, 1f);

    [SerializeField]
    private Vector2 _headshotThreshold = new Vector2(.5f, 2f);
    #endregion
    /// <summary>
    /// This is the ball.
    /// </summary>
    public GameObject ball;

    /// <summary>
    /// It tells if the player is touching the opponent.
    /// </summary>
    private bool _touchingOpponent;

    /// <summary>
    /// The power of the jump.
    /// </summary>
    public float jumpVelocity;

    /// <summary>
    /// The  power of the horizontal movement.
    /// </summary>
    public float speedVelocity;

    private FootController footControllerInTheFoot;

    [SerializeField]
    bool started;
    /// <summary>
    /// This is the shadow of the player.
    /// </summary>
    public SpriteRenderer shadow;
    private bool ballInsideTheTrigger;

    private AnimatorStateInfo stateInfo;

    private Vector2 positionInTheJump = new Vector2(-1, -1);
    private Animator playerGrabbedAnimator;

    private Rigidbody2D playerGrabbedRigidbody;

    [SerializeField]
    private bool playerCanMove = true;

    public PlayerStates playerState;

    private Transform myTransform;

    private Vector3 playerOriginalPosition;

    public Vector2 ballDistance = Vector2.zero;

    private Rigidbody2D ballRigidbody;

    /// <summary>
    /// This is the variable which projects a ray under the player.
    /// </summary>
    private RaycastHit2D hit;
    private FootControllerMenu headAndFootController;
    //Variables relacionadas a los inputs en el teclado

    private bool playerInputLeft;

    private bool playerInputRight;

    private bool playerInputKick;

    private bool playerInputJump;

    public PlayerObject selectedPlayer;

    public string playersTeam;

    [SerializeField]
    private bool touchingAwall;

    private bool _isPlayerJumping;
    #endregion



    #region AICode

    private bool ShouldMoveLeft
    {
        get { return ball.transform.position.x < transform.position.x; }
    }

    private bool ShouldMoveRight
    {
        get { return ball.transform.position.x > transform.position.x; }
    }

    private bool ShouldJump
    {
        get { return Mathf.Abs(ballDistance.y) > Mathf.Abs(_movementThreshold.y); }
    }

    private bool CanKick
    {
        get
        {
            return Mathf.Abs(ballDistance.x) < Mathf.Abs(_kickThreshold.x) &&
                   ballDistance.y < _kickThreshold.y;
        }
    }

    private bool CanHeadshot
    {
        get
        {
            return (Mathf.Abs(ballDistance.x) < Mathf.Abs(_headshotThreshold.x) &&
                    ballDistance.y < _headshotThreshold.y) ||
                   _touchingOpponent;
        }
    }
    #endregion
    /// <summary>
    /// The player keeps the game frame.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    #region Dependancies of the player Servers

    /// <summary>
    /// The player and the AI keeps different values in their data.
    /// </summary>
    void SetPlayerStats()
    {
        footControllerInTheFoot = gameObject.GetComponentsInChildren<FootController>().Where(footController => footController.gameObject.transform.tag == "Foot").FirstOrDefault();
        footControllerInTheFoot = footControllerInTheFoot ?? gameObject.GetComponentsInChildren<FootController>().Where(footController => footController.gameObject.transform.tag == "Head").FirstOrDefault();

     
        speedVelocity = Singleton<Blackboard>.Instance.slot.Speed;
        jumpVelocity = Singleton<Blackboard>.Instance.slot.Jump;

        if (footControllerInTheFoot != null)
        {
            footControllerInTheFoot.kickForce = Singleton<Blackboard>.Instance.slot.Kick;
        }
    }

    #endregion

    void CacheStuff()
    {
        if (ball == null)
        {
            Debugger.LogError("Error: Ball needs a GameObject assigned!");
        }

        ballRigidbody = ball.GetComponent<Rigidbody2D>();

        if (ball.GetComponent<Collider2D>().sharedMaterial.bounciness != 0.88f)
        {
            ball.GetComponent<Collider2D>().sharedMaterial.bounciness = 0.88f;
        }

        playerGrabbedRigidbody = GetComponent<Rigidbody2D>();
        playerGrabbedAnimator = GetComponentInChildren<Animator>();
        headAndFootController = gameObject.GetComponentInChildren<FootControllerMenu>();
        playerState = PlayerStates.OnGround;
        myTransform = gameObject.transform;
        playerOriginalPosition = myTransform.position;
    }


    public void Init()
    {
        SetPlayerStats();
        CacheStuff();
        ResetPlayer();
        StartCoroutine(Resume());
    }

    public void Deactivate()
    {
        ResetPlayer();
        StartCoroutine(Disable());
    }

    public void Pause()
    {
        ResetPlayer();
        StartCoroutine(Resume());
    }

    #region Corroutines

    private IEnumerator Disable()
    {
        yield return new WaitForSeconds(0.3f);
        gameObject.SetActive(false);
    }
    private IEnumerator Resume()
    {
        playerGrabbedAnimator.Play("Playerstandar_Idle", 0, 0f);
        yield return new WaitForSeconds(0.1f);
        if (!started)
        {
            started = true;
        }
    }
    #endregion

    private void ResetPlayer()
    {
        started = false;
        playerState = PlayerStates.OnGround;
        playerGrabbedRigidbody.mass = 50;
        
        playerGrabbedRigidbody.velocity = Vector3.zero;
        myTransform.position = playerOriginalPosition;
        playerGrabbedAnimator.Play("Playerstandar_Idle", 0, 0f);
        playerGrabbedAnimator.StopPlayback();
        playerGrabbedRigidbody.isKinematic = false;
    }

    private void Update()
    {
        if (!started)
            return;
        
        RaycastProjection();

        DrawPlayerShadow();

        CheckPlayerState();

        CalculateBallDistance();
        AI();
    }


    private void RaycastProjection()
    {
        if (myTransform == null)
            return;
        
        // Player and the ground works with a raycasting
        // poinitng downddirection
        hit = Physics2D.Raycast(new Vector2(myTransform.position.x, myTransform.position.y), Vector2.down, 20f, 0x0100);

        // This creates a line when the player and the ground are calculating their distance
        // in the Editor 
        Debug.DrawRay(new Vector2(myTransform.position.x, myTransform.position.y), Vector2.down * 20f);
    }

    private void DrawPlayerShadow()
    {
        if (shadow == null)
            return;

        shadow.transform.position = new Vector3(gameObject.transform.position.x, hit.point.y + 0.15f, gameObject.transform.position.z);
    }



    /// <summary>
    /// Stores the state of the player.
    /// </summary>
    private void CheckPlayerState()
    {
        // If the relationship between the distance of the screen and the distance of the ground
        // to the player's  position is greater than 1.6f,
        // the player moves to the jumping state, if its state is different of the jumping state.
        if (gameObject.transform.position.y - hit.point.y > 1.6f)
        {
            if (playerState != PlayerStates.OnGround)
                return;

            Singleton<SoundManager>.Instance.playSfx("FX_Jump");
            playerState = PlayerStates.Jumping;
        }
        else
        {
            if (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Jump") ||
                stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Head_Shot"))
            {
                playerGrabbedAnimator.SetTrigger("StopJumping");
            }

            if (playerState != PlayerStates.Jumping) return;

            playerState = PlayerStates.OnGround;
            _isPlayerJumping = false;
        }
    }



    /// <summary>
    /// It calculates the relationship between the ball and the players.
    /// </summary>
    private void CalculateBallDistance()
    {
        if (ball == null || myTransform == null)
            return;

        // First axe of the ball.
        // The first axe of the ball is the result of subtracting the player's x axe
        // from the ball's x axe.  
        float x = ball.transform.position.x - myTransform.position.x;

        // The second axe of the ball.

        // The second axe of the ball is the result of subtracting the player's y axe
        // from the ball's y axe.
        float y = ball.transform.position.y - myTransform.position.y;

        // The first axe of the ball is the result of an expression.
        // Tha value of the expression is taken from the player position, which means
        // if the player is  on the right axe is 1 or if the player is on the left
        // axe is -1.
        x *= (_position == Position.Right) ? 1 : -1;

        ballDistance = new Vector2(x, y);
    }

    //This is the complete AI when the player is using the services of the AI

    /// <summary>
    /// It keeps doing the plays in the game according the player's state.
    /// </summary>
    void AI()
    {
        switch (playerState)
        {
            case PlayerStates.OnGround:
                ForbidHeadShot();
                OnGroundStrategy();
                break;

            case PlayerStates.Jumping:
                JumpingStrategy();
                break;
        }
    }

    void ForbidHeadShot()
    {
        if (headAndFootController.headshotAllowed)
        {
            headAndFootController.headshotAllowed = false;
        }
    }

    void OnGroundStrategy()
    {
        Move();
        Kick();
        Jump();
        Headshot();

    }

    void JumpingStrategy()
    {
        Headshot();

    }

    void Move()
    {
        Left(ShouldMoveLeft);
        Right(ShouldMoveRight);
    }

    void Kick()
    {
        if (CanKick)
        {
            ActionKick();
        }
    }

    void Jump()
    {
        Jump(ShouldJump && !touchingAwall);
    }

    void Headshot()
    {
        if (CanHeadshot)
        {
            ActionHeadShot();
        }
    }

    void FixedUpdate()
    {
        if (!started)
            return;

        if (playerGrabbedAnimator == null)
            return;

        stateInfo = playerGrabbedAnimator.GetCurrentAnimatorStateInfo(0);

        if (playerInputLeft || playerInputRight)
        {
            ActionRun();
        }
        else
        {
            ActionStopRunning();
        }

        if (playerInputJump && !_isPlayerJumping)
        {
            _isPlayerJumping = true;

            if (playerState == PlayerStates.OnGround)
            {
                ActionJump();
            }
            else if (playerState == PlayerStates.Jumping)
            {
                ActionHeadShot();
            }
        }

        if (playerInputKick)
        {
            if (playerState == PlayerStates.Jumping && _isPlayerJumping)
            {
                playerGrabbedAnimator.Play("Base Layer.Playerstandar_Head_Shot");
                Kick(false);
            }
            else
            {
                ActionKick();
            }
        }

    }

    void ActionRun()
    {
        if (playerState != PlayerStates.OnGround)
            return;

        if (playerInputLeft)
        {
            switch (_position)
            {
                case Position.Left:
                    playerGrabbedAnimator.SetTrigger("RunBackwards");
                    playerGrabbedRigidbody.velocity = new Vector2(speedVelocity * -2f, playerGrabbedRigidbody.velocity.y);
                    break;
                case Position.Right:
                    playerGrabbedAnimator.SetTrigger("RunForward");
                    playerGrabbedRigidbody.velocity = new Vector2(speedVelocity * -1f, playerGrabbedRigidbody.velocity.y);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        else if (playerInputRight)
        {
            switch (_position)
            {
                case Position.Left:
                    playerGrabbedAnimator.SetTrigger("RunForward");
                    playerGrabbedRigidbody.velocity = new Vector2(speedVelocity, playerGrabbedRigidbody.velocity.y);
                    break;
                case Position.Right:
                    playerGrabbedAnimator.SetTrigger("RunBackwards");
                    playerGrabbedRigidbody.velocity = new Vector2(speedVelocity * 2, playerGrabbedRigidbody.velocity.y);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }


    }

    private void ActionStopRunning()
    {
        if (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run") ||
            stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run_Back") ||
            stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_dash") ||
            stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_dash_Back"))
        {
            playerGrabbedAnimator.SetTrigger("StopRunning");
            playerGrabbedRigidbody.velocity = new Vector2(0, playerGrabbedRigidbody.velocity.y);
        }

    }
    void ActionJump()
    {
        AnimatorStateInfo statusData = playerGrabbedAnimator.GetCurrentAnimatorStateInfo(0);


        if (!Animator.StringToHash("Base Layer.Playerstandar_Jump").Equals(statusData.fullPathHash))
        {
            if (!Animator.StringToHash("Base Layer.Playerstandar_Head_Shot").Equals(statusData.fullPathHash))
            {
                if (!Animator.StringToHash("Base Layer.Playerstandar_Tired").Equals(statusData.fullPathHash))
                {
                    playerGrabbedAnimator.SetTrigger("Jump");
                    playerGrabbedRigidbody.velocity = new Vector2(playerGrabbedRigidbody.velocity.x, jumpVelocity);
                    Jump(false);
                }
            }
        }


    }

    void ActionHeadShot()
    {
        if (playerInputJump && _isPlayerJumping || _touchingOpponent)
        {
            headAndFootController.headshotAllowed = true;
            playerGrabbedAnimator.Play("Base Layer.Playerstandar_Head_Shot");
            Jump(false);
        }
    }



    void ActionKick()
    {
        if (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Idle") ||
               stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run") ||
               stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run_Back"))
        {
            playerGrabbedAnimator.SetTrigger("Kick");
            Kick(false);
        }
    }

    /// <summary>
    /// Functions are collected in the world with the player and the World
    /// </summary>
    /// <param name="collider">Collider2D is the boundaries inner the players except the floor.</param>
    void OnTriggerEnter2D(Collider2D collider)
    {
        switch (collider.gameObject.name)
        {
            case "Ball":
                if (ballInsideTheTrigger == false)
                {
                    ballInsideTheTrigger = true;
                }
                break;

            case "Right Player Wall":
                touchingAwall = true;
                break;
        }
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        switch (collider.gameObject.name)
        {
            case "Ball":
                if (ballInsideTheTrigger == false)
                {
                    ballInsideTheTrigger = true;
                }
                break;

            case "Right Player Wall":
                touchingAwall = true;
                break;
            case "Right Player":
            case "Left Player":
                _touchingOpponent = true;
                break;
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        switch (collider.gameObject.name)
        {
            case "Ball":
                if (ballInsideTheTrigger)
                {
                    ballInsideTheTrigger = false;
                }
                break;

            case "Right Player Wall":
                if (touchingAwall)
                {
                    touchingAwall = false;
                }
                break;
            case "Right Player":
            case "Left Player":
                _touchingOpponent = false;
                break;
        }
    }

    void OnGUI()
    {
        if (!activateOnGui) return;
        int xPos = Screen.width;

        float x = (xPos / 2f + 275);
        var fontStyle = new GUIStyle();

        fontStyle.fontStyle = FontStyle.Bold;

        GUI.Label(new Rect(x, 500, 100, 100), string.Format("Stats"), fontStyle);
        GUI.Label(new Rect(x, 525, 100, 100), string.Format("Player state:  " + playerState), fontStyle);
        GUI.Label(new Rect(x, 550, 100, 100), string.Format("Floor distance:  " + hit.point.y), fontStyle);
    }

    public void Left(bool lefted)
    {
        playerInputLeft = lefted;
    }

    public void Right(bool righted)
    {
        playerInputRight = righted;
    }

    public void Kick(bool kicked)
    {
        playerInputKick = kicked;
    }

    public void Jump(bool jumped)
    {
        playerInputJump = jumped;
    }
}
