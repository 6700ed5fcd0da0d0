/*
 * Drives the match ball each frame: it reacts to the GameManager match state, keeps a ground
 * shadow under the ball, shows the visuals for the current BallState, counts down the life of fake
 * balls and returns the ball to its start point when it leaves the play area. Start must run
 * before Update, because it looks up the child sprites, particle systems, rigidbody and goal
 * transforms that every later method dereferences. Other scripts set ballState and the touch
 * flags, UpdateBallState turns those values into visuals, and ResetBall restores position,
 * velocity and a Normal state.
 */
using UnityEngine;
using DG.Tweening;
using ElmeNex.Core.Utils;

public class BallController : MonoBehaviour
{
    /// <summary>
    /// Records what last kicked the ball; ResetBall sets it back to None.
    /// </summary>
    public enum BallKickedBy 
    {
        None    = 0,
        Foot    = 1,
        Head    = 2,
        PowerUp = 3
    };

    /// <summary>
    /// Normal and Teleport have no branch of their own in UpdateBallState, so both fall into the
    /// last branch, which clears every overlay and state effect.
    /// </summary>
    public enum BallState 
    {
        Normal    = 0,
        Poison    = 1,
        Rock      = 2,
        RockBlue  = 3,
        Ice       = 4,
        Electric  = 5,
        Bubble    = 6,
        Burn      = 7,
        Teleport  = 8
    };

    public BallKickedBy BallKicked = BallKickedBy.None;
    public bool activateOnGUI = false;
    public GameObject lastObjectThatTouchedTheBall;
    public bool theBallWasKickedByTheUser   = false;
    /// <summary>
    /// When this flag and cpuPlayerIsTouchingTheBall are both true during play, Update lifts the
    /// ball every frame; the two setters in the Public API region write these flags.
    /// </summary>
    public bool userPlayerIsTouchingTheBall = false;
    public bool cpuPlayerIsTouchingTheBall  = false;
    public AnimationCurve sineCurve, triangularCurve;
    public BallState ballState = BallState.Normal;
    /// <summary>
    /// Fake balls keep a yellow tint, are skipped by the debug overlay and are destroyed by
    /// ManageFakeBalls when their time runs out.
    /// </summary>
    public bool theBallIsFake = false;
    /// <summary>
    /// Seconds this fake ball has existed, grown by Time.deltaTime each frame until it reaches
    /// maxTimeTheFakeBallIsInTheGame.
    /// </summary>
    public float timeTheFakeBallIsInTheGame = 0.0f;
    public float maxTimeTheFakeBallIsInTheGame = 0.0f;

    public float distanceToTheGoalWhereTheBallWasTouched = -float.MaxValue;
    /// <summary>
    /// Seconds spent in the Poison state; the timer rises to maxTimePoisoning (2 by default), drops
    /// back to 0, and any state without its own branch zeroes it.
    /// </summary>
    public float timePoisoning = 0.0f;
    public float maxTimePoisoning = 2.0f;
    private SpriteRenderer shadow;
    private ParticleSystem shadowIce;
    /// <summary>
    /// Only the y of this start point is read later: DrawBallShadow pins the shadow at that height
    /// while the shadow follows the ball's x.
    /// </summary>
    private Vector2 originalShadowPoint;
    private Vector3 originalShadowScale;
    /// <summary>
    /// Result of the downward ray cast in Update, which DrawBallShadow reads in the same frame to
    /// get the ball's height above the ground.
    /// </summary>
    private RaycastHit2D hit;

    private Transform myTransform;
    /// <summary>
    /// Captured in Start and reused by ResetBall as the kickoff spot.
    /// </summary>
    private Vector3 originalPosition;
    private Rigidbody2D ballRigidbody;
    private SpriteRenderer ballSprite;
    private Transform rightGoalTransform;
    private Transform leftGoalTransform;
    private ParticleSystem poisonParticles, poisonYellowParticles;
    private SpriteRenderer rockBall, rockBallBlue;
    public SpriteRenderer redWhiteBall;
    private SpriteRenderer iceBall;
    private ParticleSystem iceParticles;

    private ParticleSystem electricParticles;
    private ParticleSystem bubbleParticles;
    private ParticleSystem sandParticles;
    private ParticleSystem sandBlueParticles;

    private ParticleSystem easeMBParticles;
    private ParticleSystem easeMBLightBlueParticles;
    private ParticleSystem backfootMBParticles;

    private ParticleSystem fireParticles;
    private ParticleSystem fireBlueParticles;
    private ParticleSystem fireYellowParticles;
    private ParticleSystem thunderParticles;
    private ParticleSystem thunderRedParticles;

    private ParticleSystem powerUpParticles;

    protected ParticleSystem lineParticles;
    protected ParticleSystem lineRedBlueParticles;
    protected ParticleSystem waterParticles;

    #region - Mono Behaviour -

    void Start () {
        // Sorts the child sprites by tag or by name; a renderer that passes more than one test
        // fills each matching field, and a later match overwrites an earlier one.
        SpriteRenderer[] shadowSprites = this.gameObject.GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer s in shadowSprites)
        {
            if (s.tag == "Shadow")
            {
                shadow = s;
                this.originalShadowPoint = this.shadow.transform.position;
                this.originalShadowScale = this.shadow.transform.localScale;
            }
            if (s.tag == "Ball" || s.tag == "FakeBall")
            {
                this.ballSprite = s;
            }
            if (s.name == "RockBall")
            {
                this.rockBall = s;
            }
            if (s.name == "RockBallBlue")
            {
                this.rockBallBlue = s;
            }
            if (s.name == "RedWhiteBall")
            {
                this.redWhiteBall = s;
                // The red and white overlay starts hidden.
                redWhiteBall.enabled = false;
            }
            if (s.name == "IceBall")
            {
                this.iceBall = s;
            }
        }

        // Each named effect is stopped at once, so nothing plays until a state or event starts it;
        // systems with other names are left as they are.
        ParticleSystem[] bps = this.gameObject.GetComponentsInChildren<ParticleSystem>();

        foreach(ParticleSystem ps in bps){
            if (ps.name == "ShadowIce")
            {
                this.shadowIce = ps;
                this.shadowIce.Stop();
            }
            else if (ps.name == "ParticleIce")
            {
                this.iceParticles = ps;
                this.iceParticles.Stop();
            }
            else if (ps.name == "ParticleElectric")
            {
                this.electricParticles = ps;
                this.electricParticles.Stop();
            }
            else if (ps.name == "ParticleBubble")
            {
                this.bubbleParticles = ps;
                this.bubbleParticles.Stop();
            }
            else if (ps.name == "ParticleSand")
            {
                this.sandParticles = ps;
                this.sandParticles.Stop();
            }
            else if (ps.name == "ParticleSandBlue")
            {
                this.sandBlueParticles = ps;
                this.sandBlueParticles.Stop();
            }
            else if (ps.name == "ParticleEase_MB")
            {
                this.easeMBParticles = ps;
                this.easeMBParticles.Stop();
            }
            else if (ps.name == "ParticleEase_MB_LightBlue")
            {
                this.easeMBLightBlueParticles = ps;
                this.easeMBLightBlueParticles.Stop();
            }
            else if (ps.name == "ParticleBackFoot_MB")
            {
                this.backfootMBParticles = ps;
                this.backfootMBParticles.Stop();
            }
            else if (ps.name == "ParticleFire")
            {
                this.fireParticles = ps;
                this.fireParticles.Stop();
            }
            else if (ps.name == "ParticleFireBlue")
            {
                this.fireBlueParticles = ps;
                this.fireBlueParticles.Stop();
            }
            else if (ps.name == "ParticleFireYellow")
            {
                this.fireYellowParticles = ps;
                this.fireYellowParticles.Stop();
            }
            else if (ps.name == "ParticleThunder")
            {
                this.thunderParticles = ps;
                this.thunderParticles.Stop();
            }
            else if (ps.name == "ParticleThunderRed")
            {
                this.thunderRedParticles = ps;
                this.thunderRedParticles.Stop();
            }
            else if (ps.name == "ParticleSupershotStandar")
            {
                this.powerUpParticles = ps;
                this.powerUpParticles.Stop();
            }
            else if (ps.name == "ParticleLine")
            {
                this.lineParticles = ps;
                this.lineParticles.Stop();
            }
            else if (ps.name == "ParticleLineRedBlue")
            {
                this.lineRedBlueParticles = ps;
                this.lineRedBlueParticles.Stop();
            }
            else if (ps.name == "ParticleWater")
            {
                this.waterParticles = ps;
                this.waterParticles.Stop();
            }
        }

        // Setting bounciness through sharedMaterial changes the material asset itself, so every
        // collider using that material gets a bounciness of 1; the tagged fake ball also starts
        // the small ease trail and turns yellow.
        if (this.gameObject.tag == "FakeBall")
        {
            this.gameObject.GetComponent<Collider2D>().sharedMaterial.bounciness = 1;
            this.easeMBParticles.Play();
            ballSprite.color = Color.yellow;
        }

        ParticleSystem[] rps = this.gameObject.GetComponentsInChildren<ParticleSystem>();



        foreach (ParticleSystem p in rps) {
            if (p.name == "ParticlePoison") {
                this.poisonParticles = p;
            }
            if (p.name == "ParticlePoison") {
                this.poisonYellowParticles = p;
            }
        }
        myTransform   = this.gameObject.transform;
        originalPosition = myTransform.position;
        ballRigidbody = this.gameObject.GetComponent<Rigidbody2D>();
        // The scene needs objects tagged 'Goal Right' and 'Goal Left'; if either is missing,
        // reading transform from the null result throws here.
        rightGoalTransform = GameObject.FindGameObjectWithTag("Goal Right").transform;
        leftGoalTransform = GameObject.FindGameObjectWithTag("Goal Left").transform;
        // The theBallIsFake flag is handled apart from the FakeBall tag: it re-enables the
        // component and sprite, forces the Normal state and makes the body dynamic so physics
        // moves it.
        if (theBallIsFake) {
            this.enabled = true;
            ballState = BallState.Normal;
            ballSprite.enabled = true;
            ballSprite.color = Color.yellow;
            ballRigidbody.isKinematic = false;
        }
    }

    /// <summary>
    /// Match-state handling comes first; the shadow, the state visuals and the fake-ball timer then
    /// run every frame, whatever the state.
    /// </summary>
    void Update () {

        if (Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.Playing) {
            if (userPlayerIsTouchingTheBall == true && cpuPlayerIsTouchingTheBall == true)
            {
                // While both players touch the ball at once, the vertical speed is set to 2 every
                // frame and the horizontal speed is kept, so the ball rises for as long as both
                // keep contact.
                ballRigidbody.velocity = new Vector2(ballRigidbody.velocity.x, 2f);
            }   
        }
        else if (Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.Goal)
        {
            // During the goal phase the tint is cleared and StopAllParticles runs on every frame
            // of that phase.
            if (ballSprite.color != Color.white) {
                ballSprite.color = Color.white;
            }
            StopAllParticles();
        }
        else if (Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.Ended)
        {
            // After the match ends, the guard lets the state be forced to Normal and the effects
            // be stopped only once, not on every frame.
            if (ballState != BallState.Normal)
            {
                ballState = BallState.Normal;
                StopAllParticles();
            }
        }

        //Setting shadow position
        this.hit = Physics2D.Raycast(new Vector2(myTransform.position.x, myTransform.position.y), -Vector2.up, 10, 256);
        // The ray goes 10 units straight down and is limited by the layer mask argument; DrawRay
        // only draws a 4-unit debug line and does not affect the hit.
        Debug.DrawRay(new Vector2(myTransform.position.x, myTransform.position.y), -Vector2.up*4);

        DrawBallShadow();

        UpdateBallState();

        ManageFakeBalls();
    }

    void ManageFakeBalls() {
        if (theBallIsFake)
        {
            // Example: with maxTimeTheFakeBallIsInTheGame at 3, the fake ball lives for about 3
            // seconds of frames; left at its default of 0, it is destroyed on its first Update.
            if (timeTheFakeBallIsInTheGame < maxTimeTheFakeBallIsInTheGame)
            {
                timeTheFakeBallIsInTheGame += Time.deltaTime;
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
    }
    void CheckIfTheBallIsInsideTheCollider()
    {
        // The play area is hard-coded as x from -6 to 6 and y no lower than -2; outside those
        // limits the ball returns to its start point with zero velocity, as at kickoff.
        if (myTransform.position.x > 6 || myTransform.position.x < -6 || myTransform.position.y < -2)
        {
            ResetBall(GoalController.GoalSides.None);
        }
    }
    void UpdateBallState()
    {
        // A reset here sets the Normal state, so the rest of this call already takes the clearing
        // branch in the same frame.
        CheckIfTheBallIsInsideTheCollider();



        if (ballState == BallState.Poison)
        {
            // The tint and effect come from the power-up name held by the Blackboard for either
            // side; the medium poison name is tested before the yellow one, and when neither
            // matches, only the timer below runs.
            if (Singleton<Blackboard>.Instance.cpuPowerUpPrivateName == "MediumHeadPoison" || Singleton<Blackboard>.Instance.userPowerUpEntry["privateName"] == "MediumHeadPoison")
            {
                ballSprite.color = Color.green;
                if (poisonParticles.isStopped)
                {
                    poisonParticles.Play();
                }
            }
            else if (Singleton<Blackboard>.Instance.cpuPowerUpPrivateName == "PoisonYellow" || Singleton<Blackboard>.Instance.userPowerUpEntry["privateName"] == "PoisonYellow")
            {
                ballSprite.color = Color.yellow;
                if (poisonYellowParticles.isStopped)
                {
                    poisonYellowParticles.Play();
                }
            }

            // Example: with maxTimePoisoning at 2, the timer climbs for about 2 seconds of frames,
            // then returns to 0 and the green effect is stopped; the state itself is not changed
            // here.
            if (timePoisoning < maxTimePoisoning)
            {
                timePoisoning += Time.deltaTime;
            }
            else
            {
                timePoisoning = 0;
                poisonParticles.Stop();
            }
        } else if (ballState == BallState.Rock) {
            // The enabled checks switch each overlay on only once; it stays on until a Normal or
            // Teleport state reaches the last branch.
            if (!rockBall.enabled) {
                rockBall.enabled = true;
            }
        } else if (ballState == BallState.RockBlue)
        {
            if (!rockBallBlue.enabled)
            {
                rockBallBlue.enabled = true;
            }
        } else if (ballState == BallState.Ice) {
            // Ice switches on its overlay, particles, ground shadow and separate ice shadow
            // together, and only while the overlay was off, so they start once.
            if (!iceBall.enabled) {
                iceBall.enabled = true;
                iceParticles.Play();
                shadow.enabled = true;
                shadowIce.Play();
            }
        } else if(ballState == BallState.Electric) {
            if (electricParticles.isStopped) {
                electricParticles.Play ();
            }
        } else if(ballState == BallState.Bubble) {
            if (bubbleParticles.isStopped) {
                bubbleParticles.Play ();
            }
        }else if(ballState == BallState.Burn) {
            // Burn only forces the yellow tint here.
            if (ballSprite.color != Color.yellow) {
                ballSprite.color = Color.yellow;
            }
            if (fireParticles.isStopped) {
            }
        } else {
            // This catch-all branch undoes the states above: it zeroes the poison timer, stops the
            // poison, fire and electric effects, restores white on real balls and hides the rock
            // and ice overlays; bubble and sand effects are only stopped by StopAllParticles.
            if (timePoisoning != 0)
            {
                timePoisoning = 0;
            }

            // The power-up effect is kept while the match is in its PowerUp state and is stopped
            // in every other state.
            if (Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.PowerUp && powerUpParticles.isPlaying) {
                powerUpParticles.Stop ();
            }

			
            if (poisonParticles.isPlaying) {
                poisonParticles.Stop ();
            }
            if (poisonYellowParticles.isPlaying) {
                poisonYellowParticles.Stop ();
            }
            if (fireParticles.isPlaying) {
                fireParticles.Stop();
            }
            if (fireBlueParticles.isPlaying) {
                fireBlueParticles.Stop();
            }
            if (fireYellowParticles.isPlaying) {
                fireYellowParticles.Stop();
            }
            if (electricParticles.isPlaying) {
                electricParticles.Stop();
            }
            // Fake balls keep their yellow tint.
            if (!theBallIsFake && ballSprite.color != Color.white) {
                ballSprite.color = Color.white;
            }
            if (rockBall.enabled) {
                rockBall.enabled = false;
            }
            if (rockBallBlue.enabled)
            {
                rockBallBlue.enabled = false;
            }
            if (iceBall.enabled)
            {
                iceBall.enabled = false;
                iceParticles.Stop();
                shadowIce.Stop();
            }
        }
    }

    /// <summary>
    /// Stops twelve ball effects if they are playing; fire, thunder, ice and the power-up effect
    /// are not stopped here. Update calls it on every frame of the Goal state and once when the
    /// match ends.
    /// </summary>
    public void StopAllParticles()
    {
        if (sandParticles.isPlaying)
        {
            sandParticles.Stop();
        }

        if (sandBlueParticles.isPlaying)
        {
            sandBlueParticles.Stop();
        }

        if (bubbleParticles.isPlaying)
        {
            bubbleParticles.Stop();
        }

        if (poisonParticles.isPlaying)
        {
            poisonParticles.Stop();
        }

        if (poisonYellowParticles.isPlaying)
        {
            poisonYellowParticles.Stop();
        }

        if (electricParticles.isPlaying)
        {
            electricParticles.Stop();
        }

        if (easeMBParticles.isPlaying)
        {
            easeMBParticles.Stop();
        }
        if (easeMBLightBlueParticles.isPlaying)
        {
            easeMBLightBlueParticles.Stop();
        }

        if (backfootMBParticles.isPlaying)
        {
            backfootMBParticles.Stop();
        }

        if (lineParticles.isPlaying)
        {
            lineParticles.Stop();
        }

        if (lineRedBlueParticles.isPlaying)
        {
            lineRedBlueParticles.Stop();
        }

        if (waterParticles.isPlaying)
        {
            waterParticles.Stop();
        }
    }


   



    /// <summary>
    /// Scales and places the ground shadow from the ball's height above the last ray hit; each step
    /// is applied per frame and not scaled by Time.deltaTime, so the speed of the change follows
    /// the frame rate.
    /// </summary>
    private void DrawBallShadow()
    {
        float bh = (this.gameObject.transform.position.y - hit.point.y);

        // In the Ice state only the ice shadow follows the ball; the normal shadow keeps its last
        // scale and position.
        if (ballState == BallState.Ice)
        {
            shadowIce.transform.position = new Vector3(this.gameObject.transform.position.x, this.originalShadowPoint.y, this.gameObject.transform.position.z);
        }
        else
        {
            if (this.shadowIce.isPlaying)
            {
                shadowIce.Stop();
            }
            // Above a height of 0.6, the shadow shrinks by bh * 0.025 on each axis every frame
            // while its x scale is over 0.5, which is 0.05 a frame at bh = 2. Between 0 and 0.6 it
            // grows back by the same formula while x is below the start scale, for example 0.01 a
            // frame at bh = 0.4. Because each limit is checked before the step, one step can pass
            // it slightly.
            if (bh > 0.6f)
            {
                if (this.shadow.transform.localScale.x > 0.5)
                {
                    this.shadow.transform.localScale = new Vector3
                        (
                            this.shadow.transform.localScale.x - (bh - bh / 2) * 0.05f,
                            this.shadow.transform.localScale.y - (bh - bh / 2) * 0.05f,
                            this.shadow.transform.localScale.z - (bh - bh / 2) * 0.05f
                        );
                }
            }
            else if (bh > 0)
            {
                if (this.shadow.transform.localScale.x < this.originalShadowScale.x)
                {
                    this.shadow.transform.localScale = new Vector3
                        (
                            this.shadow.transform.localScale.x + (bh - bh / 2) * 0.05f,
                            this.shadow.transform.localScale.y + (bh - bh / 2) * 0.05f,
                            this.shadow.transform.localScale.z + (bh - bh / 2) * 0.05f
                        );
                }
            }

            // The shadow follows the ball's x and z but stays at the ground height recorded in
            // Start.
            this.shadow.transform.position = new Vector3(this.gameObject.transform.position.x, this.originalShadowPoint.y, this.gameObject.transform.position.z);
        }
    }

    #endregion

    #region - Public API -

    /// <summary>
    /// Returns horizontal distances, with x to the left goal and y to the right goal; for example,
    /// a ball at x = 1 with goals at -5 and 5 gives (6, 4).
    /// </summary>
    public Vector2 GetGoalsDistance()
    {
        return new Vector2( Mathf.Abs(this.gameObject.transform.position.x - leftGoalTransform.position.x),
                            Mathf.Abs(this.gameObject.transform.position.x - rightGoalTransform.position.x));
    }

    public void ResetBall(GoalController.GoalSides goalSide)
    {
        BallKicked = BallKickedBy.None;

        // The transform and MovePosition are both set to the start point, then the body is made
        // dynamic with its spin and velocity cleared.
        myTransform.position = originalPosition;

        ballRigidbody.MovePosition(originalPosition);
        ballRigidbody.isKinematic = false;
        ballRigidbody.freezeRotation = false;
        ballRigidbody.angularDrag = 0;
        ballRigidbody.angularVelocity = 0;
        ballRigidbody.velocity = Vector2.zero;

        // Left starts the ball moving at +2 on x and Right at -2; None, and any other side, leave
        // the velocity at zero.
        if (goalSide == GoalController.GoalSides.Left)
        {
            //put velocity to the Right
            ballRigidbody.velocity = new Vector2(2f, 0f);
        }
        else if (goalSide == GoalController.GoalSides.Right)
        {
            //put velocity to the Left
            ballRigidbody.velocity = new Vector2(-2f, 0f);
        }
        else if (goalSide == GoalController.GoalSides.None)
        {
            //put velocity to Zero (this is when the game starts
            ballRigidbody.velocity = Vector2.zero;
        }


        // With the state back to Normal, UpdateBallState's last branch clears every overlay and
        // state effect.
        ballState = BallState.Normal;
    }

    /// <summary>
    /// Sets user contact; together with the CPU flag it drives the lift in Update.
    /// </summary>
    public void userPlayerIsTouching(bool touching)
    {
        userPlayerIsTouchingTheBall = touching;
    }

    public void cpuPlayerIsTouching(bool touching)
    {
        cpuPlayerIsTouchingTheBall = touching;
    }

    #endregion

    #region - GUI -

    /// <summary>
    /// Debug readout for the real ball only, drawn as a 200-pixel column centred on the screen at
    /// the fixed heights 650, 670 and 690.
    /// </summary>
    void OnGUI()
    {
        if (activateOnGUI && !theBallIsFake)
        {
            int width = Screen.width;
            float posX = width / 2f - 100;

            GUIStyle style = new GUIStyle();
            style.fontStyle = FontStyle.Bold;
            GUI.Label( new Rect(posX, 650, 200, 100), string.Format("Stats"), style);

            GUI.Label(new Rect(posX, 670, 200, 100), string.Format("Ball position: " + transform.position.ToString()));
            GUI.Label(new Rect(posX, 690, 200, 100), string.Format("Ball velocity: " + ballRigidbody.velocity));
        }
    }

    #endregion

    private void OnCollisionEnter2D(Collision2D collision) {
        // Hitting the top object of either goal plays the post sound, hitting the ground plays a
        // bounce sound, and any other contact stays silent.
        if (collision.gameObject.name == "Goal Right Top" || collision.gameObject.name == "Goal Left Top") {
            SoundManager.Instance.playSfx("FX_Palo");
        } else if (collision.gameObject.name == "Ground Collider"){
            // Random.Range with int arguments leaves out the upper bound, so this picks one of
            // four bounce sounds, numbered 1 to 4.
            int random = Random.Range (1,5);
            SoundManager.Instance.playSfx("FX_bouncing_ball_"+random);
        }
    }
}
