/*
 * Lets online games set the ball's velocity directly; in offline games the component removes
 * itself on Start.
 */
using UnityEngine;
using ElmeNex.Core.Utils;

public class OnlineComponent : MonoBehaviour
{
    GameObject ball;
    Rigidbody2D ballRigidbody;

    void Start()
    {
        Blackboard.GameType gametype = Singleton<Blackboard>.Instance.gameType;
        if (gametype == Blackboard.GameType.Offline)
        {
            // Removes only this component; the game object stays.
            Destroy(this);
        }
        else
        {
            // Takes the first object tagged Ball; if there is none, the GetComponent call throws.
            ball = GameObject.FindGameObjectWithTag("Ball");
            ballRigidbody = ball.GetComponent<Rigidbody2D>();
        }

    }

    void Update()
    {

    }

    /// <summary>
    /// Needs Start to have run in an online game; before that, or in an offline game, ballRigidbody
    /// is unset.
    /// </summary>
    public void ActionBallShotWithVelocity(Vector2 velocity)
    {
        ballRigidbody.velocity = velocity;
    }

    public void ActionStopDashing()
    {

    }

    public void ActionDash()
    {

    }

    public void ActionRunWithVelocity(Vector2 velocity)
    {

    }

    public void ActionStopRunning()
    {

    }

    public void ActionJump()
    {

    }

    public void ActionHeadshot()
    {

    }

    public void ActionKick()
    {

    }

    public void ActionReadyToPowerUp()
    {

    }

    public void ActionStartThePowerUp()
    {

    }

    public void ActionPowerUp()
    {

    }

    public void ActionPowerUpEnds()
    {

    }

    public void ActionForbidThePowerUp()
    {

    }

    public void ActionStunTheUser()
    {

    }

    public void ActionStunStateEnded()
    {

    }
}
