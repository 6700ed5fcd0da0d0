/*
 * Moves the ball when a menu player's foot or head touches it. Ball velocity is cached each
 * FixedUpdate, so a head hit uses the velocity from before the current physics step. A foot
 * trigger on layer 10 kicks once per entry and plays a kick sound at most once per half second.
 */
using ElmeNex.Core.Utils;
using UnityEngine;

public class FootControllerMenu : MonoBehaviour
{
    public GameObject ball;
    BallController ballController;
    public Vector2 kickForce;
    public Vector2 headshotForce;
    public bool headshotAllowed;

    PlayerControllerMenu userPlayer;

    /// <summary>
    /// Set on trigger entry and cleared on exit, so a ball that stays inside the trigger is kicked
    /// only once.
    /// </summary>
    bool ballInsideTheTriggerInTheFoot;
    Vector2 ballVelocity;

    bool canMakeTheKickSound = true;

    void Awake()
    {
        CacheThePlayer();
        CacheTheBallVelocity();
    }

    void FixedUpdate()
    {
        CacheTheBallVelocity();
    }

    void CacheTheBallVelocity()
    {
        ballVelocity = ball.GetComponent<Rigidbody2D>().velocity;
    }

    void CacheThePlayer()
    {
        userPlayer = GetComponentInParent<PlayerControllerMenu>();
    }

    public void ActionBallShotWithVelocity(GameObject ball, Vector2 velocity)
    {

        ball.GetComponent<Rigidbody2D>().velocity = velocity;

    }

    /// <summary>
    /// Raises a weak horizontal part to full kick strength, pointing toward the ball when inFrontOf
    /// and away from it otherwise, and lifts a low vertical part to kickForce.y. Example with
    /// kickForce (6, 4): force (2, 1) in front of a ball on the positive side becomes (6, 4).
    /// </summary>
    Vector2 NormalizeKickForce(Vector2 force, bool inFrontOf)
    {
        if (inFrontOf)
        {
            if (Mathf.Abs(force.x) < Mathf.Abs(kickForce.x / 2))
            {
                force.x = kickForce.x * Mathf.Sign(userPlayer.ballDistance.x);
            }
        }
        else
        {
            if (Mathf.Abs(force.x) < Mathf.Abs(kickForce.x / 2))
            {
                force.x = (kickForce.x * -1) * Mathf.Sign(userPlayer.ballDistance.x);
            }
        }

        if (force.y < (kickForce.y / 2))
        {
            force.y = kickForce.y;
        }
        return force;

    }

    void ReenableSounds()
    {
        canMakeTheKickSound = true;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Ball")
        {
            if (gameObject.transform.tag == "Head")
            {
                if (headshotAllowed)
                {
                    // Reverses and scales the cached velocity: (3, -4) with headshotForce (1, 1.5)
                    // becomes (-3, 6).
                    ActionBallShotWithVelocity(collision.gameObject, new Vector2(-ballVelocity.x * headshotForce.x, -ballVelocity.y * headshotForce.y));
                }
            }
        }
        else if (collision.gameObject.tag == "Ground Collider")
        {
            if (gameObject.transform.tag == "Head")
            {
                // A head touching the ground pushes the player left at speed 10 and keeps its
                // vertical speed.
                userPlayer.GetComponent<Rigidbody2D>().velocity = new Vector2(-10, userPlayer.GetComponent<Rigidbody2D>().velocity.y);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (gameObject.transform.tag == "Foot" && gameObject.layer == 10)
        {
            if (collider.gameObject.tag == "Ball")
            {

                if (!ballInsideTheTriggerInTheFoot)
                {
                    ballInsideTheTriggerInTheFoot = true;

                    if (canMakeTheKickSound)
                    {
                        Singleton<SoundManager>.Instance.playSfx("FX_KickBall", 0.75f, false);
                        canMakeTheKickSound = false;
						Invoke ("ReenableSounds", 0.5f);
                    }

                    // A ball on the negative side gets -kickForce.x and a lift of |ballDistance.y|
                    // plus kickForce.y, so kickForce (5, 3) with ballDistance (-1, 0.5) gives (-5,
                    // 3.5). Any other case, zero included because Mathf.Sign(0) is 1, gives (5,
                    // 6).
                    if (Mathf.Sign(userPlayer.ballDistance.x) == -1)
                    {
                        ActionBallShotWithVelocity(collider.gameObject, new Vector2(Mathf.Sign(userPlayer.ballDistance.x) * kickForce.x, Mathf.Abs(userPlayer.ballDistance.y) + kickForce.y) );
                    }
                    else
                    {
                        ActionBallShotWithVelocity(collider.gameObject, new Vector2(kickForce.x, kickForce.y * 2));
                    }
                }
            }
        }
    }


    void OnTriggerExit2D(Collider2D collider)
    {
        if (gameObject.transform.tag == "Foot" && gameObject.layer == 10)
        {
            if (collider.gameObject.tag == "Ball")
            {

                if (ballInsideTheTriggerInTheFoot)
                {
                    ballInsideTheTriggerInTheFoot = false;
                }
            }
        }
    }
}
