/*
 * Runs one ball-shooting power-up as a timed three-phase state machine driven from FixedUpdate.
 * ConfigureThePowerUp parents the effect to a player and picks the animator trigger and facing;
 * StartThePowerUp then enters Starting. Each physics step applies the current phase's effects, and
 * NextState then advances the timers. Starting freezes the ball and shows the lines and fade
 * overlay, Running hides the ball at the head transform, and Ending brings it back and shoots it
 * horizontally with a ball state chosen by powerUpName. When Ending times out, the GameManager
 * power-up state for the parent's side becomes Ended and the object destroys itself;
 * CancelThePowerUpFX cuts this short.
 */
using UnityEngine;

public class PowerUpTypeE : PowerUpFX
{
    /// <summary>
    /// The lookup goes through the parent, so the object must already be parented, as
    /// ConfigureThePowerUp does, when Start runs.
    /// </summary>
    private void Start()
    {
        powerUpHeadTransform = transform.parent.Find("PowerUpHeadTransform");
    }

    /// <summary>
    /// Effects run before NextState, so a phase entered in NextState gets its effects on the
    /// following physics step.
    /// </summary>
    private void FixedUpdate()
    {
        if (powerUpState == PowerUpState.Starting) {
            PlayThePreviousEffects();

            PowerUpIsStarting();
        } else if (powerUpState == PowerUpState.Running) {
            StopThePreviousEffects();

            PowerUpIsRunning();
        } else if (powerUpState == PowerUpState.Ending) {
            TurnThePowerUpOff();

            PowerUpIsEnding();
        }

        NextState();
    }

    public override void PlayThePreviousEffects()
    {
        // Zeroing velocity on every Starting step holds the ball in place for the whole phase.
        ballRigidbody.velocity = Vector2.zero;
        if (ballPowerUpParticleSystem.isStopped) {
            ballPowerUpParticleSystem.Play();
        }

        // The lines first appear fully transparent, then gain 0.05 alpha per step, reaching 1
        // after about 20 Starting steps.
        if (!powerUpLines.activeSelf) {
            powerUpLines.SetActive(true);

            powerUpLines.GetComponent<Renderer>().material.color = new Color(
                powerUpLines.GetComponent<Renderer>().material.color.r,
                powerUpLines.GetComponent<Renderer>().material.color.g,
                powerUpLines.GetComponent<Renderer>().material.color.b,
                0);
        } else if (powerUpLines.GetComponent<Renderer>().material.color.a < 1) {
            powerUpLines.GetComponent<Renderer>().material.color = new Color(
                powerUpLines.GetComponent<Renderer>().material.color.r,
                powerUpLines.GetComponent<Renderer>().material.color.g,
                powerUpLines.GetComponent<Renderer>().material.color.b,
                powerUpLines.GetComponent<Renderer>().material.color.a + 0.05f);
        }

        // The fade overlay is held at half alpha while starting.
        if (powerUpFade.color.a != 0.5f) {
            powerUpFade.color = new Color(
                powerUpFade.color.r,
                powerUpFade.color.g,
                powerUpFade.color.b,
                0.5f);
        }

        // powerUpIsActive is raised here and lowered in PowerUpIsEnding unless a restart is
        // pending.
        if (!powerUpIsActive)
            powerUpIsActive = true;
    }

    public override void StopThePreviousEffects()
    {
        if (ballPowerUpParticleSystem.isPlaying) {
            ballPowerUpParticleSystem.Stop();
        }

        // The lines lose 0.1 alpha per Running step, about ten steps from full, and are destroyed
        // once their alpha is no longer above zero.
        if (powerUpLines != null && powerUpLines.GetComponent<Renderer>().material.color.a > 0) {
            powerUpLines.GetComponent<Renderer>().material.color = new Color(
                powerUpLines.GetComponent<Renderer>().material.color.r,
                powerUpLines.GetComponent<Renderer>().material.color.g,
                powerUpLines.GetComponent<Renderer>().material.color.b,
                powerUpLines.GetComponent<Renderer>().material.color.a - 0.1f);
        } else
            Destroy(powerUpLines);

        if (powerUpFade.color.a != 0f) {
            powerUpFade.color = new Color(
                powerUpFade.color.r,
                powerUpFade.color.g,
                powerUpFade.color.b,
                0f);
        }

        // Only sprite-based particle kinds re-enable powerUpSprite.
        if (kindOfParticles == KindOfParticles.MadeWithASprite)
            if (!powerUpSprite.enabled)
                powerUpSprite.enabled = true;
    }

    public override void NextState()
    {
        // While the game is over or matchState is Goal, every step cancels, which forces Ending
        // and resets timeEnding to 0.75 seconds.
        if (ElmeNex.Core.Utils.Singleton<GameManager>.Instance.gameState == GameManager.Game.Over ||
            ElmeNex.Core.Utils.Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.Goal) {
            CancelThePowerUpFX();
        }

        // Records the phase as it was before this step's transition.
        previousPowerUpState = powerUpState;

        // timeCounter accumulates Time.deltaTime each step and is reset to zero at each
        // transition. For example, with timeRunning at 1, Running lasts until the counter first
        // reaches one second.
        switch (powerUpState) {
        case PowerUpState.Starting:
            if (timeCounter < timeStarting)
                timeCounter += Time.deltaTime;
            else if (powerUpState != PowerUpState.Running) {
                // The power-up's sound plays once, on the switch to Running.
                ElmeNex.Core.Utils.Singleton<SoundManager>.Instance.playSfx ("FX_Power_" + powerUpName);

                timeCounter = 0;
                powerUpState = PowerUpState.Running;
            }

            break;
        case PowerUpState.Running:
            if (timeCounter < timeRunning)
                timeCounter += Time.deltaTime;
            else {
                timeCounter = 0;
                powerUpState = PowerUpState.Ending;
            }

            break;
        case PowerUpState.Ending:
            if (timeCounter < timeEnding)
                timeCounter += Time.deltaTime;
            else {
                // Tele and Electric return the ball to Normal here, while the Fire and Poison
                // states set by ExecuteThePowerUp are left as they are.
                if (powerUpName == "MediumHeadTele") {
                    ballController.ballState = BallController.BallState.Normal;
                    sandParticles.Stop();
                }

                if (powerUpName == "MediumHeadElectric") {
                    ballController.ballState = BallController.BallState.Normal;
                    electricParticles.Stop();
                }

                if (powerUpName == "MediumHeadBlue") {
                    waterParticles.Stop();
                }

                if (powerUpName == "MediumHeadYellow") {
                    lineParticles.Stop();
                }

                // The parent's tag decides whether the user or the CPU power-up state is marked
                // Ended; any other tag updates neither.
                if (transform.parent.tag == "Player") {
                    ElmeNex.Core.Utils.Singleton<GameManager>.Instance.userPowerUpState = GameManager.PowerUpStates.Ended;
                } else if (transform.parent.tag == "Enemy") {
                    ElmeNex.Core.Utils.Singleton<GameManager>.Instance.cpuPowerUpState = GameManager.PowerUpStates.Ended;
                }

                // Destroying the object ends the state machine for this instance.
                Destroy(gameObject);
            }

            break;
        }
    }

    public override void PowerUpIsStarting() { }

    /// <summary>
    /// The hide runs only on a step where the ball is active: the ball is deactivated, moved to the
    /// head transform and its particles stopped.
    /// </summary>
    public override void PowerUpIsRunning()
    {
        if (ball.activeSelf) {
            ball.SetActive(false);
            ball.transform.position = powerUpHeadTransform.position;
            StopAllBallParticles();
        }
    }

    public override void PowerUpIsEnding()
    {
        // The shot fires only if the ball is still hidden, so once CancelThePowerUpFX has
        // reactivated the ball, Ending passes without a shot. The ball is made kinematic here and
        // stays so until ExecuteThePowerUp releases it in the same call.
        if (!ball.activeSelf)
        {
            ball.transform.position = powerUpHeadTransform.position;
            ballRigidbody.isKinematic = true;
            ball.SetActive(true);
            ExecuteThePowerUp(playerPosition);
            powerUpExecuted = true;
        }

        if (powerUpFade.color.a != 0f)
            powerUpFade.color = new Color(
                powerUpFade.color.r,
                powerUpFade.color.g,
                powerUpFade.color.b,
                0f);

        // A pending startAgain sends the machine back to Starting instead of letting
        // powerUpIsActive drop.
        if (startAgain) {
            powerUpState = PowerUpState.Starting;
            startAgain = false;
        } else if (powerUpIsActive)
            powerUpIsActive = false;
    }

    // Power up configuration
    public override void ConfigureThePowerUp(GameObject parent, GameManager.SidePositions position, string name,
                                             GameObject powerUpPrefab, Vector3 powerUpPosition)
    {
        powerUpName = name;
        playerPosition = position;
        playerAnimator = parent.GetComponentInChildren<Animator>();
        playerAnimator.StopPlayback();
        ResetTriggers();
        playerAnimator = parent.GetComponentInChildren<Animator>();

        // Fire shares the MediumHead1 trigger with Tele, and Yellow shares MediumHead3 with
        // Electric; an unmatched name sets no trigger.
        if (powerUpName == "MediumHeadTele") {
            playerAnimator.SetTrigger("MediumHead1");
        } else if (powerUpName == "MediumHeadBlue") {
            playerAnimator.SetTrigger("MediumHead2");
        } else if (powerUpName == "MediumHeadElectric") {
            playerAnimator.SetTrigger("MediumHead3");
        } else if (powerUpName == "MediumHeadPoison") {
            playerAnimator.SetTrigger("MediumHead4");
        } else if (powerUpName == "MediumHeadFire") {
            playerAnimator.SetTrigger("MediumHead1");
        } else if (powerUpName == "MediumHeadYellow") {
            playerAnimator.SetTrigger("MediumHead3");
        }

        // Running is fixed at one second for this type, replacing any earlier value.
        timeRunning = 1f;
        // Right-side power-ups turn 180 degrees about Y to face the other way; the Left branch
        // rotates by zero and keeps the current orientation.
        if (playerPosition == GameManager.SidePositions.Left) {
            gameObject.transform.Rotate(0, 0, 0);
        } else if (playerPosition == GameManager.SidePositions.Right) {
            gameObject.transform.Rotate(0, 180, 0);
        }

        // Parenting here lets NextState and CancelThePowerUpFX read the owner's tag, and lets
        // Start find PowerUpHeadTransform.
        gameObject.transform.parent = parent.transform;

        // The effect sits one unit above the given position.
        gameObject.transform.position = powerUpPosition + Vector3.up * 1;
    }

    public override void SetPowerUpPosition(GameManager.SidePositions position) { }

    /// <summary>
    /// Activates the object if needed and enters Starting; timeCounter is not reset here.
    /// </summary>
    public override void StartThePowerUp()
    {
        ElmeNex.Core.Utils.Singleton<SoundManager>.Instance.playSfx("FX_Power_Load_PowerUp", 0.8f, false);
        ElmeNex.Core.Utils.Singleton<SoundManager>.Instance.playSfx("FX_Power_Voice_" + powerUpName);
        if (!gameObject.activeSelf) {
            gameObject.SetActive(true);
        }

        powerUpState = PowerUpState.Starting;
    }

    public override void ExecuteThePowerUp(GameManager.SidePositions position)
    {
        // Clearing the kinematic flag and re-enabling the collider hands the ball back to physics
        // before its velocity is set.
        ballRigidbody.isKinematic = false;
        ballRigidbody.GetComponent<Collider2D>().enabled = true;
        ballPowerUpParticleSystem.Stop();

        if (powerUpName == "MediumHeadFire") {
            fireYellowParticles.Play();
            ballController.ballState = BallController.BallState.Burn;
        } else if (powerUpName == "MediumHeadPoison") {
            ballController.ballState = BallController.BallState.Poison;
        } else if (powerUpName == "MediumHeadBlue") {
            waterParticles.Play();
        } else if (powerUpName == "MediumHeadTele") {
            ballController.ballState = BallController.BallState.Teleport;
            sandParticles.Play();
        } else if (powerUpName == "MediumHeadElectric") {
            ballController.ballState = BallController.BallState.Electric;
            electricParticles.Play();
        } else if (powerUpName == "MediumHeadYellow") {
            lineParticles.Play();
        }

        // A Right player shoots left: (17.5, 0) minus (1, 0) × 17.5 × 2 gives (-17.5, 0), while
        // Left keeps (17.5, 0). In both cases the vertical speed is set to zero.
        Vector2 shootVelocity = new Vector2(17.5f, 0);
        if (playerPosition == GameManager.SidePositions.Right) {
            ballRigidbody.velocity = shootVelocity - Vector2.right * shootVelocity.x * 2;
        } else if (playerPosition == GameManager.SidePositions.Left) {
            ballRigidbody.velocity = shootVelocity;
        }
    }

    public override void TurnThePowerUpOff() { }

    /// <summary>
    /// Forces Ending with a 0.75-second end phase and marks the owner's power-up Ended at once. It
    /// also removes the lines and the fade, shows the ball and stops its particles. The object
    /// itself is still destroyed later by NextState, once the counter passes timeEnding.
    /// </summary>
    public override void CancelThePowerUpFX()
    {
        powerUpState = PowerUpState.Ending;
        timeEnding = .75f;

        if (gameObject.transform.parent.tag == "Player") {
            if (ElmeNex.Core.Utils.Singleton<GameManager>.Instance.userPowerUpState != GameManager.PowerUpStates.Ended)
                ElmeNex.Core.Utils.Singleton<GameManager>.Instance.userPowerUpState = GameManager.PowerUpStates.Ended;
        } else if (gameObject.transform.parent.tag == "Enemy") {
            if (ElmeNex.Core.Utils.Singleton<GameManager>.Instance.cpuPowerUpState != GameManager.PowerUpStates.Ended)
                ElmeNex.Core.Utils.Singleton<GameManager>.Instance.cpuPowerUpState = GameManager.PowerUpStates.Ended;
        }

        if (powerUpLines != null)
            Destroy(powerUpLines);

        if (powerUpFade.color.a != 0f) {
            powerUpFade.color = new Color(
                powerUpFade.color.r,
                powerUpFade.color.g,
                powerUpFade.color.b,
                0f);
        }

        if (!ball.activeSelf)
            ball.SetActive(true);

        ballPowerUpParticleSystem.Stop();
        StopAllBallParticles();
    }

    /// <summary>
    /// Stops every ball particle system referenced here, ballPowerUpParticleSystem included,
    /// whichever power-up is running.
    /// </summary>
    private void StopAllBallParticles()
    {
        circleParticles.Stop();
        electricParticles.Stop();
        fireParticles.Stop();
        fireBlueParticles.Stop();
        fireYellowParticles.Stop();
        lineParticles.Stop();
        sandParticles.Stop();
        sandBlueParticles.Stop();
        smokePurpureParticles.Stop();
        thunderParticles.Stop();
        thunderRedParticles.Stop();
        waterParticles.Stop();
        bubbleParticles.Stop();
        easeMBParticles.Stop();
        easeMBLightBlueParticles.Stop();
        backfootMBParticles.Stop();

        ballPowerUpParticleSystem.Stop();
    }
}
