/*
 * Runs one ball power-up through a timed Starting, Running and Ending cycle, advanced once per
 * physics step, and can fire a burst of extra fake balls alongside it. ConfigureThePowerUp must
 * run first to set the side, parent and name, and StartThePowerUp then enters Starting. Each
 * FixedUpdate runs the current state's effect methods, then the multiball burst if withMultiball
 * is set, then NextState. NextState adds the step time to timeCounter and switches state when the
 * phase's duration is used up. On game over or a goal it cancels early, and at the end it marks
 * the owner's power-up as Ended in GameManager and destroys itself.
 */
using UnityEngine;
using ElmeNex.Core.Utils;

/// <summary>
/// Clone Heads. Multiball
/// </summary>
public class PowerUpTypeA : PowerUpFX, IMultiball
{
    // Use this for initialization
    void Start()
    {
        // GetComponent gives null when this object has no ParticleSystem. That result sets
        // kindOfParticles, which later methods use to choose between driving child particle
        // systems and driving the sprite with its background particles.
        powerUpMainParticle = gameObject.GetComponent<ParticleSystem>();

        if (powerUpMainParticle != null)
        {
            kindOfParticles = KindOfParticles.MadeWithParticles;
        }
        else
        {
            kindOfParticles = KindOfParticles.MadeWithASprite;
        }
    }

    void FixedUpdate()
    {
        if (powerUpState == PowerUpState.Starting)
        {
            // Starting holds the ball still and fades the guide lines in. It then plays this
            // effect's own particles.
            PlayThePreviousEffects();
            PowerUpIsStarting();
        }
        else if (powerUpState == PowerUpState.Running)
        {
            // Running first undoes the Starting visuals and then launches and moves the effect.
            StopThePreviousEffects();
            PowerUpIsRunning();
        }
        else if (powerUpState == PowerUpState.Ending)
        {
            TurnThePowerUpOff();
            PowerUpIsEnding();
        }

        // The multiball burst does not depend on powerUpState. It keeps running each step until
        // ExecuteTheMultiball clears withMultiball.
        if (withMultiball)
        {
            ExecuteTheMultiball();
        }

        // NextState runs after the effect methods, so a state entered here gets its effects from
        // the next physics step on.
        NextState();
    }
    public override void NextState()
    {
        // The cancel forces Ending with a 0.1 second timeEnding, and the timing below still runs
        // in the same step. While the goal or game-over state lasts, the cancel repeats on every
        // step.
        if (GameManager.Instance.gameState == GameManager.Game.Over || GameManager.Instance.matchState == GameManager.MatchEnum.Goal)
        {
            CancelThePowerUpFX();
        }

        // Records the state as it was before any transition in this call.
        previousPowerUpState = powerUpState;

        if (powerUpState == PowerUpState.Starting)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step. For example, with timeStarting
            // 1 and a 0.02 s step, about 50 steps pass before Running begins.
            if (timeCounter < timeStarting)
            {
                timeCounter += Time.deltaTime;
            }
            else
            {
                if (powerUpState != PowerUpState.Running)
                {
                    // Resetting the counter on each transition lets every phase measure its own
                    // duration from zero.
                    timeCounter = 0;
                    powerUpState = PowerUpState.Running;
                }
            }
        }
        else if (powerUpState == PowerUpState.Running)
        {
            if (timeCounter < timeRunning)
            {
                timeCounter += Time.deltaTime;
            }
            else
            {
                timeCounter = 0;
                powerUpState = PowerUpState.Ending;
            }
        }
        else if (powerUpState == PowerUpState.Ending)
        {
            if (timeCounter < timeEnding)
            {
                timeCounter += Time.deltaTime;
            }
            else
            {
                // The parent's tag picks which side's GameManager state to mark Ended. A parent
                // with neither tag is skipped, and the effect is still destroyed.
                if (gameObject.transform.parent.tag == "Player")
                {
                    if (GameManager.Instance.userPowerUpState != GameManager.PowerUpStates.Ended)
                    {
                        GameManager.Instance.userPowerUpState = GameManager.PowerUpStates.Ended;
                    }
                }
                else if (gameObject.transform.parent.tag == "Enemy")
                {
                    if (GameManager.Instance.cpuPowerUpState != GameManager.PowerUpStates.Ended)
                    {
                        GameManager.Instance.cpuPowerUpState = GameManager.PowerUpStates.Ended;
                    }
                }

                Destroy(gameObject);
            }
        }
    }

    public override void PowerUpIsStarting()
    {
        // GetComponentsInChildren also returns this object's own ParticleSystem, so the main
        // particle is restarted along with its children.
        if (kindOfParticles == KindOfParticles.MadeWithParticles)
        {
            foreach (var particle in gameObject.GetComponentsInChildren<ParticleSystem>())
            {
                if (particle.isStopped)
                {
                    particle.Play();
                }
            }
        }
    }
    public override void PowerUpIsRunning()
    {
        // PowerUpIsRunning runs on every Running step. This flag makes the ball launch happen only
        // on the first one.
        if (!powerUpExecuted)
        {
            ExecuteThePowerUp(playerPosition);

            powerUpExecuted = true;
        }

        if (kindOfParticles == KindOfParticles.MadeWithASprite)
        {
            for (int i = 0; i < powerUpBackgroundParticles.Length; i++)
            {
                if (powerUpBackgroundParticles[i].isStopped)
                {
                    powerUpBackgroundParticles[i].Play();
                }
            }
        }


        // Slides the effect 0.4 units per physics step toward the other side. A Right-side owner
        // moves in the negative x direction.
        if (playerPosition == GameManager.SidePositions.Left)
        {
            gameObject.transform.position += Vector3.right * 0.4f;
        }
        else if (playerPosition == GameManager.SidePositions.Right)
        {
            gameObject.transform.position -= Vector3.right * 0.4f;
        }
    }
    public override void PowerUpIsEnding()
    {
        if (powerUpFade.color.a != 0)
        {
            powerUpFade.color = new Color(powerUpFade.color.r, powerUpFade.color.g, powerUpFade.color.b, 0);
        }

        // A pending restart sends the cycle back to Starting without stopping any particles.
        // NextState then times Starting from whatever timeCounter holds.
        if (startAgain)
        {
            powerUpState = PowerUpState.Starting;
            startAgain = false;
        }
        else
        {
            if (kindOfParticles == KindOfParticles.MadeWithASprite)
            {
                for (int i = 0; i < powerUpBackgroundParticles.Length; i++)
                {
                    if (!powerUpBackgroundParticles[i].isStopped)
                    {
                        powerUpBackgroundParticles[i].Stop();
                    }
                }
            }
            else if (kindOfParticles == KindOfParticles.MadeWithParticles && !powerUpMainParticle.isStopped)
            {
                // This runs only while the main particle is still playing. It then stops every
                // child system too.
                powerUpMainParticle.Stop();

                foreach (var part in gameObject.GetComponentsInChildren<ParticleSystem>())
                {
                    part.Stop();
                }

            }

            if (powerUpIsActive)
            {
                powerUpIsActive = false;
            }

        }
    }

    public override void PlayThePreviousEffects()
    {
        // Zeroing velocity on every Starting step keeps the ball frozen during the wind-up.
        ballRigidbody.velocity = Vector2.zero;

        if (ballPowerUpParticleSystem.isStopped)
        {
            ballPowerUpParticleSystem.Play();
        }
        // The first call shows the lines at alpha 0. Each later step adds 0.05 until alpha reaches
        // 1, which takes about 20 steps.
        if (!powerUpLines.activeSelf)
        {
            powerUpLines.SetActive(true);
            powerUpLines.GetComponent<Renderer>().material.color = new Color(powerUpLines.GetComponent<Renderer>().material.color.r, powerUpLines.GetComponent<Renderer>().material.color.g, powerUpLines.GetComponent<Renderer>().material.color.b, 0);
        }
        else
        {
            if (powerUpLines.GetComponent<Renderer>().material.color.a < 1)
            {
                powerUpLines.GetComponent<Renderer>().material.color = new Color(powerUpLines.GetComponent<Renderer>().material.color.r, powerUpLines.GetComponent<Renderer>().material.color.g, powerUpLines.GetComponent<Renderer>().material.color.b, powerUpLines.GetComponent<Renderer>().material.color.a + 0.05f);
            }
        }
        // Keeps the fade overlay at half opacity for the whole Starting phase.
        if (powerUpFade.color.a != 0.5f)
        {
            powerUpFade.color = new Color(powerUpFade.color.r, powerUpFade.color.g, powerUpFade.color.b, 0.5f);
        }
        if (!powerUpIsActive)
        {
            powerUpIsActive = true;
        }
    }
    public override void StopThePreviousEffects()
    {
        if (ballPowerUpParticleSystem.isPlaying)
        {
            ballPowerUpParticleSystem.Stop();
        }
        // Lines fade by 0.1 per step, so they go from alpha 1 to 0 in about 10 steps. Once alpha
        // is no longer above 0, the object is destroyed.
        if (powerUpLines != null && powerUpLines.GetComponent<Renderer>().material.color.a > 0)
        {
            powerUpLines.GetComponent<Renderer>().material.color = new Color(powerUpLines.GetComponent<Renderer>().material.color.r, powerUpLines.GetComponent<Renderer>().material.color.g, powerUpLines.GetComponent<Renderer>().material.color.b, powerUpLines.GetComponent<Renderer>().material.color.a - 0.1f);
        }
        else
        {
            Destroy(powerUpLines);
        }

        if (powerUpFade.color.a != 0)
        {
            powerUpFade.color = new Color(powerUpFade.color.r, powerUpFade.color.g, powerUpFade.color.b, 0);
        }

        // The sprite effect is shown only once Running begins.
        if (kindOfParticles == KindOfParticles.MadeWithASprite && !powerUpSprite.enabled)
        {
            powerUpSprite.enabled = true;
        }
    }

    public override void ConfigureThePowerUp(GameObject parent, GameManager.SidePositions position, string name, GameObject powerUpPrefab, Vector3 powerUpPosition)
    {
        powerUpName = name;
        playerPosition = position;
        playerAnimator = parent.GetComponentInChildren<Animator>();
        playerAnimator.StopPlayback();
        ResetTriggers();
        playerAnimator.SetTrigger("Supershot");

        // Fixes this power-up's Running phase at one second of accumulated step time.
        timeRunning = 1;
        if (playerPosition == GameManager.SidePositions.Left)
        {
            gameObject.transform.Rotate(0, 0, 0);
        }
        else if (playerPosition == GameManager.SidePositions.Right)
        {
            // A Right-side owner gets the effect turned 180 degrees about Y to mirror it. The Left
            // branch leaves the rotation unchanged.
            gameObject.transform.Rotate(0, 180f, 0);
        }
        gameObject.transform.parent = parent.transform;
        // The position is set after parenting, one unit above the given point, and it is a world
        // position.
        gameObject.transform.position = powerUpPosition + Vector3.up * 1f;
    }
    public override void SetPowerUpPosition(GameManager.SidePositions position)
    {
    }

    public override void StartThePowerUp()
    {
        SoundManager.Instance.playSfx("FX_Power_Load_PowerUp", 0.8f);
        // The clip name is built from powerUpName, so ConfigureThePowerUp must have set it first.
        SoundManager.Instance.playSfx("FX_Power_Voice_" + powerUpName);
        // Unity runs FixedUpdate only on active objects, so the object is activated before the
        // state machine is started.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        powerUpState = PowerUpState.Starting;
    }

    public override void ExecuteThePowerUp(GameManager.SidePositions position)
    {
        SoundManager.Instance.playSfx("FX_Power_" + powerUpName);

        // Turns physics and collisions back on for the ball before launching it. The method reads
        // the playerPosition field rather than its parameter.
        ballRigidbody.isKinematic = false;
        ballRigidbody.GetComponent<Collider2D>().enabled = true;

        Vector2 velocity = new Vector2(17.5f, 0);

        if (playerPosition == GameManager.SidePositions.Right)
        {
            // This mirrors the launch velocity: 17.5 - 2 × 17.5 = -17.5, so the ball gets (-17.5,
            // 0) on the Right side.
            ballRigidbody.velocity = velocity - Vector2.right * velocity.x * 2f;
        }
        else if (playerPosition == GameManager.SidePositions.Left)
        {
            ballRigidbody.velocity = velocity;
        }
    }
    /// <summary>
    /// Runs on every Ending step. It stops any playing particles and keeps the effect sliding by
    /// 0.4 units per step.
    /// </summary>
    public override void TurnThePowerUpOff()
    {
        if (kindOfParticles == KindOfParticles.MadeWithASprite)
        {
            for (int i = 0; i < powerUpBackgroundParticles.Length; i++)
            {
                if (powerUpBackgroundParticles[i].isPlaying)
                {
                    powerUpBackgroundParticles[i].Stop();
                }
            }
        }
        else if (kindOfParticles == KindOfParticles.MadeWithParticles)
        {
            foreach (var particle in gameObject.GetComponentsInChildren<ParticleSystem>())
            {
                if (particle.isPlaying)
                {
                    particle.Stop();
                }
            }
        }



        if (playerPosition == GameManager.SidePositions.Left)
        {
            gameObject.transform.position += Vector3.right * 0.4f;
        }
        else if (playerPosition == GameManager.SidePositions.Right)
        {
            gameObject.transform.position -= Vector3.right * 0.4f;
        }
    }
    public override void CancelThePowerUpFX()
    {
        // Jumps straight to Ending, and the short timeEnding makes NextState destroy the object
        // soon after.
        powerUpState = PowerUpState.Ending;
        timeEnding = 0.1f;
        if (gameObject.transform.parent.tag == "Player")
        {
            if (GameManager.Instance.userPowerUpState != GameManager.PowerUpStates.Ended)
            {
                GameManager.Instance.userPowerUpState = GameManager.PowerUpStates.Ended;
            }
        }
        else if (gameObject.transform.parent.tag == "Enemy")
        {
            if (GameManager.Instance.cpuPowerUpState != GameManager.PowerUpStates.Ended)
            {
                GameManager.Instance.cpuPowerUpState = GameManager.PowerUpStates.Ended;
            }
        }
        if (powerUpLines != null)
        {
            Destroy(powerUpLines);
        }
        if (powerUpFade.color.a != 0)
        {
            powerUpFade.color = new Color(powerUpFade.color.r, powerUpFade.color.g, powerUpFade.color.b, 0);
        }

        ballPowerUpParticleSystem.Stop();
    }

    public void ExecuteTheMultiball()
    { 
        // Nothing is launched until multiballTimeCounter passes timeWhenTheBurstStarts. After
        // that, one clone is fired per interval.
        if (multiballTimeCounter > timeWhenTheBurstStarts)
        {
            //les de la llista de velocitats 
            if (launchedBalls < ballsVelocityArray.Length)
            {

                // The first clone fires at once. Each later clone waits until burstElapsedTime
                // reaches timeBetweenBalls. For example, with 3 entries and a 0.1 s gap, clones go
                // out at the start and then at roughly 0.1 s and 0.2 s.
                if (launchedBalls > 0 && burstElapsedTime < timeBetweenBalls)
                {
                    burstElapsedTime += Time.deltaTime;
                }
                else
                {
                    burstElapsedTime = 0;

                    // Flips the x velocity for any side other than Left.
                    int xPositionMultipliyer = playerPosition == GameManager.SidePositions.Left ? 1 : -1;

                    // Each clone is a copy of the ball. It is tagged and flagged as fake and given
                    // fakeBallsLifetime before it is moved.
                    GameObject ballClone = Instantiate(ball);
                    ballClone.tag = "FakeBall";
                    ballClone.SetActive(true);
                    ballClone.GetComponent<BallController>().theBallIsFake = true;
                    ballClone.GetComponent<BallController>().maxTimeTheFakeBallIsInTheGame = fakeBallsLifetime;
                    // Each clone takes the next entry of ballsVelocityArray. For example, the
                    // entry (10, 5) for a Right-side owner gives (-10, 5).
                    ballClone.GetComponent<Rigidbody2D>().velocity = new Vector2(ballsVelocityArray[launchedBalls].x * xPositionMultipliyer, ballsVelocityArray[launchedBalls].y);
                    launchedBalls++;
                }


            }
            else
            {
                // Once every entry has been launched, this turns the burst off so FixedUpdate
                // stops calling it.
                withMultiball = false;
            }

        }
        else
        {
            multiballTimeCounter += Time.deltaTime;
        }
    }
}
