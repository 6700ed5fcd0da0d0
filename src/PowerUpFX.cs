/*
 * Sets up the shared state for a power-up effect: on Awake it gathers references to the tagged
 * ball, its BallController and child particle systems, the user and enemy players, a scene-wide
 * thunder effect, a hidden line plane and the camera's fade sprite, then sets the state to
 * Starting. Every lifecycle and API method here has an empty body, so configuring, starting,
 * running, ending and cancelling an effect are done by overrides that use these protected fields.
 * It also decides from its own object whether the effect is drawn with a sprite, a particle system
 * or neither.
 */
using UnityEngine;

public class PowerUpFX : MonoBehaviour {
    public enum Type {
        TypeA = 0,
        TypeB = 1,
        TypeC = 2,
        TypeD = 3
    };

    public enum Skin {
        SkinRock        = 0,
        SkinEase        = 1,
        SkinMulti       = 2,
        SkinStraight    = 3
    };
    
    /// <summary>
    /// Set once in Awake from what the effect object carries: a sprite first, otherwise a particle
    /// system on the object itself, otherwise neither.
    /// </summary>
    protected enum KindOfParticles {
        MadeWithASprite         = 0,
        MadeWithParticles       = 1,
        MadeWithoutAnyOfThem    = 2
    };

    /// <summary>
    /// Phases of one effect; Awake sets Starting, and nothing in this class moves the state any
    /// further.
    /// </summary>
    protected enum PowerUpState {
        Starting    = 0,
        Running     = 1,
        Ending      = 2,
        Cancelled   = 3
    };

    protected KindOfParticles kindOfParticles;
    protected PowerUpState powerUpState;
    protected PowerUpState previousPowerUpState;

    protected GameObject powerUpPrefab;
    protected Transform powerUpHeadTransform;

    protected GameObject ball;
    protected SpriteRenderer ballSprite;
    protected Rigidbody2D ballRigidbody;
    protected Animator ballAnimator;
    protected ParticleSystem[] ballParticles;
    protected ParticleSystem ballParticleSystem;
    protected ParticleSystem ballPowerUpParticleSystem;
    protected BallController ballController;

    protected GameObject playerUser;
    protected Rigidbody2D playerUserRigidbody;
    protected PlayerController playerUserController;

    protected GameObject playerEnemy;
    protected Rigidbody2D playerEnemyRigidbody;
    protected AI playerEnemyAI;

    protected Animator playerAnimator;

    /// <summary>
    /// Default lengths paired with the Starting, Running and Ending phases.
    /// </summary>
    protected float timeStarting = 1.9f;
    protected float timeRunning = 2f;
    protected float timeEnding = 1f;

    protected bool  powerUpExecuted;
    public bool     canStopThePowerUp;

    protected float timeCounter;

    //Particle, fade, etc.
    protected SpriteRenderer        powerUpSprite;
    protected ParticleSystem        powerUpMainParticle;
    protected ParticleSystem[]      powerUpBackgroundParticles;
    protected ParticleSystem[]      powerUpParticles;
    //Particle Circle
    protected ParticleSystem        circleParticles;
    //Electric Particle
    protected ParticleSystem        electricParticles;
    //Fire Particle
    protected ParticleSystem        fireParticles;
    protected ParticleSystem        fireBlueParticles;
    protected ParticleSystem        fireYellowParticles;
    //Bubble Particle
    protected ParticleSystem        bubbleParticles;
    //Line
    protected ParticleSystem        lineParticles;
    protected ParticleSystem        lineRedBlueParticles;
    //Sand ParticleSystem
    protected ParticleSystem        sandParticles;
    protected ParticleSystem        sandBlueParticles;
    //Smoke Purpure ParticleSystem
    protected ParticleSystem        smokePurpureParticles;
    //Thunder ParticleSystem
    protected ParticleSystem        thunderParticles;
    protected ParticleSystem        thunderRedParticles;
    //Water ParticleSystem
    protected ParticleSystem        waterParticles;
    //Light Blue Particle
    protected ParticleSystem        iceParticles;
    //Small Ease
    protected ParticleSystem easeMBParticles;
    protected ParticleSystem easeMBLightBlueParticles;
    //BackFoot Ease
    protected ParticleSystem backfootMBParticles;
    protected ParticleSystem crossbarMBParticles;
    protected ParticleSystem crossbar2MBParticles;

    protected ParticleSystem massiveThunderParticles;

    protected bool startAgain = false;

    protected SpriteRenderer powerUpFade;
    public bool powerUpIsActive = false;

    protected GameManager.SidePositions playerPosition;
    protected string powerUpName;

    private Vector3 curveInitPoint;

    protected GameObject powerUpLines;

    public bool withMultiball;
    /// <summary>
    /// Multiball settings are public so they can be set in the Inspector; this class only declares
    /// them, along with the counters next to them.
    /// </summary>
    public Vector2[] ballsVelocityArray;
    public float fakeBallsLifetime;
    protected float multiballTimeCounter;
    protected uint launchedBalls;
    public float timeBetweenBalls = 0.2f;

    public float timeWhenTheBurstStarts;
    protected float burstElapsedTime;

    /// <summary>
    /// Awake runs when the object loads, so all these lookups finish before this object's own
    /// Start.
    /// </summary>
    private void Awake()
    {
        startAgain = false;

        // A scene object tagged Ball is required; without one, the GetComponent calls below throw
        // on the null result.
        ball            = GameObject.FindGameObjectWithTag("Ball");
        ballSprite      = ball.GetComponent<SpriteRenderer>();
        ballAnimator    = ball.GetComponent<Animator>();
        ballRigidbody   = ball.GetComponent<Rigidbody2D>();
        ballParticles   = ball.GetComponentsInChildren<ParticleSystem>();
        ballController  = ball.GetComponent<BallController>();

        // Players are optional: when a tag is missing, that player's rigidbody and controller
        // fields stay null, and overrides have to check them before use.
        playerUser = GameObject.FindGameObjectWithTag("Player");
        if (playerUser != null)
        {
            playerUserRigidbody = playerUser.GetComponent<Rigidbody2D>();
            playerUserController = playerUser.GetComponent<PlayerController>();
        }

        playerEnemy = GameObject.FindGameObjectWithTag("Enemy");
        if (playerEnemy != null)
        {
            playerEnemyRigidbody = playerEnemy.GetComponent<Rigidbody2D>();
            playerEnemyAI = playerEnemy.GetComponent<AI>();
        }

        // The first Animator found on this object or its children; ResetTriggers depends on it.
        playerAnimator = GetComponentInChildren<Animator>();
        
        // The tests are separate ifs rather than else-ifs, so a system with the power-up tag can
        // also match a name, and when two children share a name the later one in the list wins.
        foreach (ParticleSystem ballParticle in ballParticles) {
            if (ballParticle.tag == "Ball Particle System") {
                ballPowerUpParticleSystem = ballParticle;
            }

            if (ballParticle.name == "ParticleBall") {
                ballParticleSystem = ballParticle;
            }
            //Particle Circle
            if (ballParticle.name == "ParticleCircle")
            {
                circleParticles = ballParticle;
            }

            //Electric Particle
            if (ballParticle.name == "ParticleElectric")
            {
                electricParticles = ballParticle;
            }

            //Particle Fire
            if (ballParticle.name == "ParticleFire")
            {
                fireParticles = ballParticle;
            }

            //Particle FireBlue
            if (ballParticle.name == "ParticleFireBlue")
            {
                fireBlueParticles = ballParticle;
            }

            //Particle FireYellow
            if (ballParticle.name == "ParticleFireYellow")
            {
                fireYellowParticles = ballParticle;
            }
            
            //Particle Line
            if (ballParticle.name == "ParticleLine")
            {
                lineParticles = ballParticle;
            }
            //Particle LineRedBlue
            if (ballParticle.name == "ParticleLineRedBlue")
            {
                lineRedBlueParticles = ballParticle;
            }

            //Sand Particle
            if (ballParticle.name == "ParticleSand")
            {
                sandParticles = ballParticle;
            }

            //Sand Particle
            if (ballParticle.name == "ParticleSandBlue")
            {
                sandBlueParticles = ballParticle;
            }

            //Smoke Purpure Particle
            if (ballParticle.name == "ParticleSmokePurpure")
            {
                smokePurpureParticles = ballParticle;
            }

            //Thunder Particle
            if (ballParticle.name == "ParticleThunder")
            {
                thunderParticles = ballParticle;
            }
            //Thunder Particle
            if (ballParticle.name == "ParticleThunderRed")
            {
                thunderRedParticles = ballParticle;
            }

            //Water Particle
            if (ballParticle.name == "ParticleWater")
            {
                waterParticles = ballParticle;
            }

            //Light Blue Particle
            if (ballParticle.name == "ParticleIce")
            {
                iceParticles = ballParticle;
            }

            //Bubble Particle
            if (ballParticle.name == "ParticleBubble")
            {
                bubbleParticles = ballParticle;
            }

            //Small Ease
            if (ballParticle.name == "ParticleEase_MB")
            {
                easeMBParticles = ballParticle;
            }

            //Small Ease LightBlue
            if (ballParticle.name == "ParticleEase_MB_LightBlue")
            {
                easeMBLightBlueParticles = ballParticle;
            }

            //BackFoot Ease
            if (ballParticle.name == "ParticleBackFoot_MB")
            {
                backfootMBParticles = ballParticle;
            }

            //Crossbar Ease
            if (ballParticle.name == "ParticleCrossbar_MB")
            {
                crossbarMBParticles = ballParticle;
            }

            if (ballParticle.name == "ParticleCrossbar2_MB")
            {
                crossbar2MBParticles = ballParticle;
            }
        }

        // An active scene object named ParticleMassiveThunder must exist, because GameObject.Find
        // returns only active objects and a null result throws here.
        massiveThunderParticles = GameObject.Find("ParticleMassiveThunder").GetComponent<ParticleSystem>();


		// Each instance loads and clones its own copy of the Plane_fx prefab from Resources, keeps
		// it inactive and puts its renderer at sorting order 1.
		powerUpLines = Instantiate(Resources.Load<GameObject>("Prefabs/Plane_fx"));
		powerUpLines.SetActive(false);
        powerUpLines.GetComponent<Renderer>().sortingOrder = 1;


        //
        //Find Image, Fade, to disapear the screen at the PowerUp
        //
        powerUpSprite = this.gameObject.GetComponentInChildren<SpriteRenderer>();

        // GetComponentInChildren also checks this object itself; a sprite found this way starts
        // hidden, and every particle system on the object and its children is taken as background.
        if (powerUpSprite != null)
        {
            powerUpSprite.enabled = false;
            kindOfParticles = KindOfParticles.MadeWithASprite;
            powerUpBackgroundParticles = this.gameObject.GetComponentsInChildren<ParticleSystem>();
        }
        else
        {
            // Without a sprite, only a particle system on this object itself counts; its children
            // are not searched.
            powerUpMainParticle = this.gameObject.GetComponent<ParticleSystem>();
            if (powerUpMainParticle != null)
            {
                kindOfParticles = KindOfParticles.MadeWithParticles;
            } 
            else
            {
                kindOfParticles = KindOfParticles.MadeWithoutAnyOfThem;
            }
        }

        // The fade sprite is the first SpriteRenderer under the camera tagged MainCamera;
        // Camera.main is null when no camera carries that tag, and this line then throws.
        powerUpFade = Camera.main.GetComponentInChildren<SpriteRenderer>();
        powerUpState = PowerUpState.Starting;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    #region - Special Methods for Class Inheritance -
    /// <summary>
    /// Clears eleven player animator triggers, so that a trigger set earlier but not yet consumed
    /// cannot fire a transition later; it needs the playerAnimator found in Awake to be non-null.
    /// </summary>
    protected void ResetTriggers()
    {
        //Reset Triggers
        playerAnimator.ResetTrigger("RunBackwards");
        playerAnimator.ResetTrigger("StopRunning");
        playerAnimator.ResetTrigger("Jump");
        playerAnimator.ResetTrigger("StopJumping");
        playerAnimator.ResetTrigger("ReturnToNormal");
        playerAnimator.ResetTrigger("RunForward");
        playerAnimator.ResetTrigger("Kick");
        playerAnimator.ResetTrigger("Dash");
        playerAnimator.ResetTrigger("DashBack");
        playerAnimator.ResetTrigger("HeadButt");
        playerAnimator.ResetTrigger("ChangeDirection");
    }

    /// <summary>
    /// The hooks in this region do nothing in the base class, so calling one without an override
    /// has no effect and all per-phase work comes from overrides.
    /// </summary>
    public virtual void PlayThePreviousEffects()
    {
        //Use it when it's needed, we do something at the beginning of the effect
    }

    public virtual void StopThePreviousEffects()
    {
        //Use it when it's needed, we do something at the beginning of the effect
    }

    public virtual void NextState()
    {
        //Use it when it's needed, we do something to change something about the ball
    }

    public virtual void PowerUpIsStarting()
    {
        //Use it when it's needed, we do something at the beginning of the effect
    }

    public virtual void PowerUpIsRunning()
    {
        //Use it when it's needed, we do something while the effect is executing
    }

    public virtual void PowerUpIsEnding()
    {
        //Use it when it's needed, we do something at the end of the effect | like set back the the original velocity to the ball
    }

    #endregion

    #region - API  -

    /// <summary>
    /// The API methods also have empty bodies; the arguments given to ConfigureThePowerUp match
    /// fields above such as playerPosition, powerUpName and powerUpPrefab, which only an override
    /// can fill from them.
    /// </summary>
    public virtual void ConfigureThePowerUp(GameObject parent, GameManager.SidePositions position, string name, GameObject powerUpPrefab, Vector3 powerUpPosition)
    {

    }

    public virtual void SetPowerUpPosition(GameManager.SidePositions position)
    {
        
    }

    public virtual void StartThePowerUp()
    {

    }

    public virtual void ExecuteThePowerUp(GameManager.SidePositions position)
    {
        
    }

    public virtual void TurnThePowerUpOff()
    {
        
    }

    public virtual void CancelThePowerUpFX()
    {
        
    }
    #endregion
}
