/*
 * Turns contacts between a character's foot or head collider and the ball, or the opposing
 * character, into gameplay effects. OnEnable caches the tagged ball, both characters and the local
 * OnlineComponent. OnCollisionEnter2D then uses them to launch the ball through NormalizeKickForce
 * and ActionBallShotWithVelocity, or to count hits toward stunning the other character. Update
 * runs the short cooldowns that limit how often those hits are counted. The trigger callbacks keep
 * footOnGround current from overlaps with floor and goal-top colliders.
 */
using UnityEngine;

public class FootController : MonoBehaviour {

    /// <summary>
    /// Reassigned in OnEnable from the object tagged "Ball", so a value set in the inspector does
    /// not survive enabling.
    /// </summary>
    public GameObject ball;
    BallController ballController;

    /// <summary>
    /// The x part is a horizontal magnitude that shotDirection mirrors, and y is an upward boost.
    /// Awake overwrites it from the Blackboard slot, and NormalizeKickForce also uses half of each
    /// part as a minimum.
    /// </summary>
    public Vector2 kickForce;
    /// <summary>
    /// Applied as the ball's whole new velocity, not added to the velocity it already has.
    /// </summary>
    public Vector2 headshotForce;

    /// <summary>
    /// Used up by the first head contact with a ball while it is set. This class only ever clears
    /// it.
    /// </summary>
    public bool headshotAllowed;

    public GameManager.SidePositions playerPosition;
    /// <summary>
    /// +1 for Left and -1 for Right. It keeps its default 0 for any other side, which removes the
    /// horizontal kick term before normalizing.
    /// </summary>
    int shotDirection;

    /// <summary>
    /// Both branches in Update just copy headshotAllowed, so after each frame this equals it.
    /// </summary>
    bool headshotPreviousState;

    AI cpuPlayer;
    PlayerController userPlayer;

    public PlayerKickEnabler kickEnabler;

    /// <summary>
    /// Cooldowns in seconds that start after each counted hit on a character. Until the timer runs
    /// out, further contacts with that character are ignored.
    /// </summary>
    float timeToKickTheCPU = .1f, timeToKickTheUser = .1f;
    bool kickTheCPUIsAllowed, kickTheUserIsAllowed;
    float kickTheCPUTimer, kickTheUserTimer;

    private OnlineComponent onlineComponent;

    public bool footOnGround;

    bool canMakeTheKickSound = true;
    bool canMakeTheHeadbuttSound = true;

    private void Awake() {
        // Outside "Main Scene" the component removes itself. The return stops Awake from reading
        // the Blackboard.
        if ( UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Main Scene" ) {
            Destroy( this );
            return;
        }

        if ( ElmeNex.Core.Utils.Singleton<Blackboard>.IsInstanceValid ) {
            kickForce = ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.slot.Kick;
        }
    }

    private void OnEnable() {

        // Stays unset when nothing is tagged "Enemy". The layer 9 kick and the stun branch both
        // read it.
        if ( GameObject.FindGameObjectWithTag( "Enemy" ) != null ) {
            cpuPlayer = GameObject.FindGameObjectWithTag( "Enemy" ).GetComponent<AI>();
        }

        if ( GameObject.FindGameObjectWithTag( "Player" ) != null ) {
            userPlayer = GameObject.FindGameObjectWithTag( "Player" ).GetComponent<PlayerController>();
        }

        onlineComponent = gameObject.GetComponent<OnlineComponent>();

        ball = GameObject.FindGameObjectWithTag( "Ball" );
        if ( ball != null ) {
            ballController = ball.GetComponent<BallController>();
        }

        // Computed once per enable, so a later change to playerPosition has no effect until the
        // component is enabled again.
        if ( playerPosition == GameManager.SidePositions.Right ) {
            shotDirection = -1;
        } else if ( playerPosition == GameManager.SidePositions.Left ) {
            shotDirection = 1;
        }

    }

    // Update is called once per frame
    void Update () {

        if ( headshotAllowed && !headshotPreviousState ) {
            headshotPreviousState = headshotAllowed;
        } else if ( !headshotAllowed && headshotPreviousState ) {
            headshotPreviousState = headshotAllowed;
        }

        // While the timer runs the flag is held false. Once the timer reaches zero or less, the
        // flag is set again.
        if ( kickTheCPUTimer > 0 ) {
            kickTheCPUTimer -= Time.deltaTime;

            if ( kickTheCPUIsAllowed ) {
                kickTheCPUIsAllowed = false;
            }

        } else {
            if ( !kickTheCPUIsAllowed ) {
                // Hits become allowed again only while the right player's x is greater than the
                // left player's. While the two have crossed over, no hits count.
                if ( GameManager.Instance.rightPlayer.transform.position.x > GameManager.Instance.leftPlayer.transform.position.x ) {
                    kickTheCPUIsAllowed = true;
                }
            }
        }

        if ( kickTheUserTimer > 0 ) {
            kickTheUserTimer -= Time.deltaTime;

            if ( kickTheUserIsAllowed ) {
                kickTheUserIsAllowed = false;
            }

        } else {
            if ( !kickTheUserIsAllowed ) {
                if ( GameManager.Instance.rightPlayer.transform.position.x > GameManager.Instance.leftPlayer.transform.position.x ) {
                    kickTheUserIsAllowed = true;
                }
            }
        }

    }

    /// <summary>
    /// Called 0.5 s after either sound plays. It resets both flags, so sounds are limited to one
    /// per type in that window.
    /// </summary>
    void ReenableSounds() {
        canMakeTheHeadbuttSound = true;
        canMakeTheKickSound = true;
    }

    private void OnCollisionEnter2D( Collision2D collision ) {

        #region Normal Ball Shot
        if ( gameObject.transform.tag == "Foot" ) {

            // The layer 10 branch reads userPlayer. The layer 9 branch below reads cpuPlayer.
            if ( gameObject.layer == 10 ) {


                // Only the real ball records who touched it and from how far. A "FakeBall" is
                // still launched below but leaves these fields untouched.
                if ( collision.gameObject.tag == "Ball" ) {

                    ballController.lastObjectThatTouchedTheBall = gameObject;
                    ballController.distanceToTheGoalWhereTheBallWasTouched = userPlayer.GetDistanceToTheGoal();

                }

                if ( collision.gameObject.tag == "Ball" || collision.gameObject.tag == "FakeBall" ) {
                    if ( GameManager.Instance.matchState == GameManager.MatchEnum.Tutorial ||
                         GameManager.Instance.matchState == GameManager.MatchEnum.Playing ||
                         GameManager.Instance.matchState == GameManager.MatchEnum.SuddenDeath ) {

                        if ( kickEnabler.CanKick ) {

                            // The ball must be more than 0.3 in front or more than 0.2 behind. In
                            // between, nothing happens and the kick stays enabled for a later
                            // contact.
                            if ( userPlayer.ballDistance.x > 0.3f ) {
                                if ( canMakeTheKickSound ) {
                                    SoundManager.Instance.playSfx( "FX_KickBall", 0.75f );
                                    canMakeTheKickSound = false;
                                    Invoke( "ReenableSounds" , 0.5f );
                                }

                                ballController.theBallWasKickedByTheUser = true;

                                ballController.BallKicked = BallController.BallKickedBy.Foot;

                                // Front kick: ball velocity plus (shotDirection*kickForce.x,
                                // kickForce.y). With kickForce (8,6), Left side and ball velocity
                                // (-6,-5), this gives (2,1). NormalizeKickForce then raises it to
                                // (8,6).
                                ActionBallShotWithVelocity( collision.gameObject, NormalizeKickForce( new Vector2( collision.gameObject.GetComponent<Rigidbody2D>().velocity.x + shotDirection * kickForce.x, collision.gameObject.GetComponent<Rigidbody2D>().velocity.y + kickForce.y ), true ) );

                                kickEnabler.DisableKick();
                            } else if ( userPlayer.ballDistance.x < -0.2f ) {
                                if ( canMakeTheKickSound ) {
                                    SoundManager.Instance.playSfx( "FX_KickBall", 0.75f );
                                    canMakeTheKickSound = false;
                                    Invoke( "ReenableSounds" , 0.5f );
                                }
                                // Back kick: the horizontal term is reversed and the lift is 2.5
                                // times kickForce.y, sending the ball up and over the character.
                                ActionBallShotWithVelocity( collision.gameObject, NormalizeKickForce( new Vector2( collision.gameObject.GetComponent<Rigidbody2D>().velocity.x - shotDirection * kickForce.x, collision.gameObject.GetComponent<Rigidbody2D>().velocity.y + kickForce.y * 2.5f ), false ) );
                                kickEnabler.DisableKick();
                            }
                        }
                    }
                }
            }

            if ( gameObject.layer == 9 ) {

                if ( collision.gameObject.tag == "Ball" ) {

                    ballController.lastObjectThatTouchedTheBall = gameObject;
                    // This side stores -1 instead of a measured distance to the goal.
                    ballController.distanceToTheGoalWhereTheBallWasTouched = -1;

                }

                if ( collision.gameObject.tag == "Ball" || collision.gameObject.tag == "FakeBall" ) {
                    if ( GameManager.Instance.matchState == GameManager.MatchEnum.Tutorial ||
                         GameManager.Instance.matchState == GameManager.MatchEnum.Playing ||
                         GameManager.Instance.matchState == GameManager.MatchEnum.SuddenDeath ) {

                        if ( kickEnabler.CanKick ) {

                            if ( cpuPlayer.ballDistance.x > 0.3f ) {
                                if ( canMakeTheKickSound ) {
                                    SoundManager.Instance.playSfx( "FX_KickBall", 0.75f );
                                    canMakeTheKickSound = false;
                                    Invoke( "ReenableSounds" , 0.5f );
                                }

                                // This side clears the kick marker and leaves
                                // theBallWasKickedByTheUser unchanged.
                                ballController.BallKicked = BallController.BallKickedBy.None;

                                ActionBallShotWithVelocity( collision.gameObject, NormalizeKickForce( new Vector2( collision.gameObject.GetComponent<Rigidbody2D>().velocity.x + shotDirection * kickForce.x, collision.gameObject.GetComponent<Rigidbody2D>().velocity.y + kickForce.y ), true ) );
                                kickEnabler.DisableKick();
                            } else if ( cpuPlayer.ballDistance.x < -0.2f ) {
                                if ( canMakeTheKickSound ) {
                                    SoundManager.Instance.playSfx( "FX_KickBall", 0.75f );
                                    canMakeTheKickSound = false;
                                    Invoke( "ReenableSounds" , 0.5f );
                                }
                                ActionBallShotWithVelocity( collision.gameObject, NormalizeKickForce( new Vector2( collision.gameObject.GetComponent<Rigidbody2D>().velocity.x - shotDirection * kickForce.x, collision.gameObject.GetComponent<Rigidbody2D>().velocity.y + kickForce.y * 2.5f ), false ) );
                                kickEnabler.DisableKick();
                            }

                        }

                    }
                }
            }
        }
        #endregion

        #region HIGHSHOT
        // Head contact. It needs headshotAllowed and ignores kickEnabler and ball distance.
        if ( gameObject.tag == "Head" ) {

            if ( collision.gameObject.tag == "Ball" || collision.gameObject.tag == "FakeBall" ) {

                if ( headshotAllowed ) {

                    if ( gameObject.transform.tag == "Head" ) {
                        if ( GameManager.Instance.matchState == GameManager.MatchEnum.Tutorial ||
                             GameManager.Instance.matchState == GameManager.MatchEnum.Playing ||
                             GameManager.Instance.matchState == GameManager.MatchEnum.SuddenDeath ) {

                            if ( canMakeTheHeadbuttSound ) {
                                SoundManager.Instance.playSfx( "FX_Head_impact", 0.5f );
                                canMakeTheHeadbuttSound = false;
                                Invoke( "ReenableSounds" , 0.5f );
                            }

                            // Only layer 10 marks the ball as headed and clears
                            // theBallWasKickedByTheUser.
                            if ( gameObject.layer == 10 ) {

                                ballController.BallKicked = BallController.BallKickedBy.Head;

                                ballController.theBallWasKickedByTheUser = false;
                            } else {
                                ballController.BallKicked = BallController.BallKickedBy.None;
                            }

                            // Unlike kicks, this is not normalized and ignores the ball's incoming
                            // velocity.
                            ActionBallShotWithVelocity( collision.gameObject, new Vector2( headshotForce.x * shotDirection, headshotForce.y ) );
                        }
                    }
                    // Cleared after any ball contact while allowed, even when the match state
                    // skipped the shot.
                    headshotAllowed = false;
                }
            }
        }
        #endregion

        #region CPU Kicked and Get Stunned
        // Each allowed hit raises timesKickedTheCPU and starts the cooldown until the count
        // reaches kicksToStunTheCPU. The next allowed hit then stuns. With kicksToStunTheCPU 3,
        // hits 1 to 3 count and hit 4 stuns.
        if ( collision.gameObject.tag == "Enemy" ) {
            if ( GameManager.Instance.matchState == GameManager.MatchEnum.Tutorial ||
                      GameManager.Instance.matchState == GameManager.MatchEnum.Playing ||
                      GameManager.Instance.matchState == GameManager.MatchEnum.SuddenDeath ) {

                if ( kickTheCPUIsAllowed ) {
                    if ( cpuPlayer.timesKickedTheCPU < cpuPlayer.kicksToStunTheCPU && cpuPlayer.playerState != AI.PlayerStates.Stunned ) {
                        cpuPlayer.timesKickedTheCPU++;
                        kickTheCPUTimer = timeToKickTheCPU;

                        SoundManager.Instance.playSfx( "FX_pelotazo" );

                    } else if ( cpuPlayer.playerState != AI.PlayerStates.Stunned ) {
                        cpuPlayer.CPUStunned( true );
                    }

                    // The stun branch starts no timer, so Update can allow hits again on the next
                    // frame if the players have not crossed.
                    kickTheCPUIsAllowed = false;
                }
            }
        }

        // Same counting as for the CPU, using the user's counter and threshold and playing no
        // sound.
        if ( collision.gameObject.tag == "Player" ) {
            if ( GameManager.Instance.matchState == GameManager.MatchEnum.Tutorial ||
                      GameManager.Instance.matchState == GameManager.MatchEnum.Playing ||
                      GameManager.Instance.matchState == GameManager.MatchEnum.SuddenDeath ) {

                if ( kickTheUserIsAllowed ) {
                    if ( userPlayer.timesKickedTheUser < userPlayer.kicksToStunTheUser && userPlayer.playerState != PlayerController.PlayerStates.Stunned ) {
                        userPlayer.timesKickedTheUser++;
                        kickTheUserTimer = timeToKickTheUser;

                    } else if ( userPlayer.playerState != PlayerController.PlayerStates.Stunned ) {
                        userPlayer.UserStunned( true );
                    }

                    kickTheUserIsAllowed = false;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Sets the ball velocity locally first. In an online game the same velocity is then passed to
    /// OnlineComponent.
    /// </summary>
    public void ActionBallShotWithVelocity( GameObject ball , Vector2 velocity ) {
        ball.GetComponent<Rigidbody2D>().velocity = velocity;

        if ( ElmeNex.Core.Utils.Singleton<Blackboard>.Instance.gameType == Blackboard.GameType.Online ) { //Online Game Type
            onlineComponent.ActionBallShotWithVelocity( velocity );
        }
    }

    public void ActionStunTheUser() {

    }


    /// <summary>
    /// Guarantees a minimum kick. If |x| is below half of |kickForce.x|, x is replaced by the full
    /// kickForce.x in the shot's direction. The direction is reversed for back kicks, and x is left
    /// alone when the side is neither Left nor Right.
    /// </summary>
    Vector2 NormalizeKickForce( Vector2 force, bool inFrontOf ) {
        if ( inFrontOf ) {
            if ( Mathf.Abs( force.x ) < Mathf.Abs( kickForce.x / 2 ) ) {
                if ( playerPosition == GameManager.SidePositions.Left ) {
                    force.x = kickForce.x;
                } else if ( playerPosition == GameManager.SidePositions.Right ) {
                    force.x = -kickForce.x;
                }
            }
        } else {
            if ( Mathf.Abs( force.x ) < Mathf.Abs( kickForce.x / 2 ) ) { //Back to front
                if ( playerPosition == GameManager.SidePositions.Left ) {
                    force.x = -kickForce.x;
                } else if ( playerPosition == GameManager.SidePositions.Right ) {
                    force.x = kickForce.x;
                }
            }
        }

        // This check is not on the absolute value, so any downward y, however large, is replaced
        // by the full kickForce.y.
        if ( force.y < kickForce.y / 2 ) {
            force.y = kickForce.y;
        }
        return force;
    }

    #region FloorDetection
    /// <summary>
    /// Runs every physics step during the overlap, so footOnGround becomes true again while any
    /// matching collider still touches.
    /// </summary>
    private void OnTriggerStay2D( Collider2D coll ) {
        if ( coll.gameObject.tag == "Floor" || coll.gameObject.tag == "Goal Top" ) {
            footOnGround = true;
        }
    }

    /// <summary>
    /// Leaving any one matching collider clears the flag until the next stay callback.
    /// </summary>
    private void OnTriggerExit2D( Collider2D coll ) {
        if ( coll.gameObject.tag == "Floor" || coll.gameObject.tag == "Goal Top" ) {
            footOnGround = false;
        }
    }
    #endregion
}
