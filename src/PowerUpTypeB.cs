/*
 * Runs a ball power-up in three phases: the ball flashes and grows in place, it is fired with low
 * bounciness under a sprite overlay, and it then shrinks back to normal size. FixedUpdate runs the
 * current state's effect methods and then NextState, as in the other power-ups. Here, though, a
 * game over or a goal replaces all timing with a cancel for that step. rockBalltimer and
 * timesChanged carry the flashing sequence across Starting steps, and Running resets them. At
 * launch, ExecuteThePowerUp already marks the owner's power-up Ended and turns off stunning for
 * the owner's controller. The bounciness it lowers on the ball's shared physics material is set
 * back in PowerUpIsEnding.
 */
using UnityEngine;
using ElmeNex.Core.Utils;

/// <summary>
/// Block. Powerball
/// </summary>
public class PowerUpTypeB : PowerUpFX
{
    /// <summary>
    /// Seconds built up since the last flash tick during Starting.
    /// </summary>
    float rockBalltimer;
    /// <summary>
    /// Number of flash ticks so far. Ticks 15 to 19 toggle the ball's look, and reaching 20 starts
    /// the growth phase.
    /// </summary>
    uint timesChanged;

    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        if (powerUpState == PowerUpState.Starting)
        {
            {
                PlayThePreviousEffects();
            }

            PowerUpIsStarting();
        }
        else if (powerUpState == PowerUpState.Running)
        {
            {
                StopThePreviousEffects();
            }
            PowerUpIsRunning();

        }
        else if (powerUpState == PowerUpState.Ending)
        {
            // During a goal, the overlay's material alpha is set to zero so it is hidden while the
            // ball shrinks.
            if (GameManager.Instance.matchState == GameManager.MatchEnum.Goal)
            {
                if (powerUpSprite.gameObject.GetComponent<Renderer>().material.color.a != 0)
                {
                    var colorAux = powerUpSprite.gameObject.GetComponent<Renderer>().material.color;

                    powerUpSprite.gameObject.GetComponent<Renderer>().material.color = new Color(colorAux.r, colorAux.g, colorAux.b, 0);
                }
            }
            PowerUpIsEnding();
        }
        NextState();
    }
    public override void NextState()
    {
        // Unlike the timing path, a cancel step changes no state on its own. While a goal lasts,
        // the object stays in Ending, and it is destroyed only by PowerUpIsEnding on game over or
        // by normal timing once the goal state clears.
        if (GameManager.Instance.gameState == GameManager.Game.Over || GameManager.Instance.matchState == GameManager.MatchEnum.Goal)
        {
            CancelThePowerUpFX();
        }
        else
        {
            previousPowerUpState = powerUpState;

            if (powerUpState == PowerUpState.Starting)
            {
                if (timeCounter < timeStarting)
                {
                    timeCounter += Time.deltaTime;
                }
                else
                {
                    if (powerUpState != PowerUpState.Running)
                    {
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
                // timeEnding is 0.5 here, as set by ConfigureThePowerUp. The cancel resets
                // timeCounter, so this timing starts over after a goal.
                if (timeCounter < timeEnding)
                {
                    timeCounter += Time.deltaTime;
                }
                else
                {
                    // The owner's state is written without checking it first. It may already be
                    // Ended from ExecuteThePowerUp.
                    if (transform.parent.tag == "Player")
                    {
                        GameManager.Instance.userPowerUpState = GameManager.PowerUpStates.Ended;
                    }
                    else if (transform.parent.tag == "Enemy")
                    {
                        GameManager.Instance.cpuPowerUpState = GameManager.PowerUpStates.Ended;
                    }

                    Destroy(gameObject);
                }
            }
        }

    }

    public override void PowerUpIsStarting()
    {
        // The overlay is disabled only before the first Starting step, so this setup runs once. It
        // shrinks the overlay to 15% of its scale and places it on the ball.
        if (!powerUpSprite.enabled)
        {
            powerUpSprite.transform.localScale *= 0.15f;
            powerUpSprite.transform.position = ball.transform.position;
            powerUpSprite.enabled = true;

            if (transform.parent.tag == "Player")
            {
                // If the owner stands within 2 units of its goal, they are pushed 2 units along x:
                // positive for a Right-side player and negative otherwise.
                if (playerUserController.GetDistanceToTheGoal() < 2)
                {
                    int multiplier = playerUserController.playerPosition == GameManager.SidePositions.Right ? 1 : -1;

                    playerUser.transform.position += Vector3.right * 2 * multiplier;
                }
            }
            else if (transform.parent.tag == "Enemy")
            {
                if (playerEnemyAI.GetDistanceToTheGoal() < 2)
                {
                    int multiplier = playerEnemyAI.playerPosition == GameManager.SidePositions.Right ? 1 : -1;

                    playerEnemy.transform.position += Vector3.right * 2 * multiplier;
                    // For the enemy, the ball is also moved 1 unit from the enemy on the side
                    // opposite the push. For example, a Right-side enemy pushed to x = 5 puts the
                    // ball at x = 4.
                    ball.transform.position = new Vector3(playerEnemy.transform.position.x + Vector3.right.x * -multiplier, ball.transform.position.y, ball.transform.position.z);
                }
            }

        }
        else
        {
            powerUpSprite.transform.position = ball.transform.position;
        }


        if (ballSprite.enabled)
        {
            // A tick needs more than 0.05 s of built-up time. The tick step itself adds no time,
            // so with a 0.02 s step a tick lands about every fourth step.
            if (rockBalltimer > 0.05f && timesChanged < 20)
            {
                if (timesChanged >= 15)
                {
                    // The exact comparison works because only the exact values 1.5 and 2.5 are
                    // ever assigned here. From any other scale, ticks 15 to 19 go 1.5 white, 2.5
                    // dark red, 1.5 white, 2.5 dark red, 1.5 white.
                    if (ball.transform.localScale.x == 1.5f)
                    {
                        ballSprite.color = new Color(0.5f, 0, 0);
                        powerUpSprite.color = ballSprite.color;
                        ball.transform.localScale = Vector3.one * 2.5f;
                        powerUpSprite.transform.localScale = Vector3.one * 0.45f;
                    }
                    else
                    {
                        ballSprite.color = Color.white;
                        powerUpSprite.color = ballSprite.color;
                        ball.transform.localScale = Vector3.one * 1.5f;
                        powerUpSprite.transform.localScale = Vector3.one * 0.2f;
                    }
                }

                timesChanged++;
                rockBalltimer = 0;
            }
            else
            {
                rockBalltimer += Time.deltaTime;
            }

            //BLOCK POWERUP
            if (timesChanged == 20)
            {
                // After the 20th tick, the ball grows by 12 scale units per second and the overlay
                // by 2. This continues until Running hides the ball sprite and this block stops
                // running.
                ball.transform.localScale += Vector3.one * Time.deltaTime * 12;
                powerUpSprite.transform.localScale += Vector3.one * Time.deltaTime * 2;
                int multiplier = 1;

                if (playerPosition == GameManager.SidePositions.Left)
                {
                    multiplier = 1;
                }
                else if (playerPosition == GameManager.SidePositions.Right)
                {
                    multiplier = -1;
                }

                // The ball rises 3 units per second and drifts 0.5 units per second toward the
                // opponent. It is moved by its transform while PlayThePreviousEffects keeps
                // zeroing its velocity.
                ball.transform.position += Vector3.up * 3 * Time.deltaTime + multiplier * Vector3.right * Time.deltaTime / 2f;

                foreach (var particle in ballParticles)
                {
                    // Keeps the ball's particles attached to the moved ball.
                    particle.transform.position = ball.transform.position;
                }

                powerUpSprite.transform.position = ball.transform.position;
            }

        }
    }
    public override void PowerUpIsRunning()
    {
        if (!powerUpExecuted)
        {
            // The launch happens only on the first Running step.
            ExecuteThePowerUp(playerPosition);

            powerUpExecuted = true;
        }

        if (kindOfParticles == KindOfParticles.MadeWithASprite)
        {
            if (playerPosition == GameManager.SidePositions.Left)
            {
                gameObject.transform.position += Vector3.right * 0.25f;
            }
            else if (playerPosition == GameManager.SidePositions.Right)
            {
                gameObject.transform.position -= Vector3.right * 0.25f;
            }

        }
        // On the first Running step, the overlay replaces the ball sprite and the flash counters
        // are cleared for any later Starting.
        if (ballSprite.enabled)
        {
            timesChanged = 0;
            ballSprite.enabled = false;
            powerUpSprite.enabled = true;
            rockBalltimer = 0;
        }

        if (playerPosition == GameManager.SidePositions.Left)
        {
            powerUpSprite.transform.position = ball.transform.position + Vector3.left * 0.25f;
            // Rotate adds to the current rotation on every step. The overlay therefore keeps
            // turning by a hundredth of the ball's Euler angles, with the sign set by side.
            powerUpSprite.transform.Rotate(ball.transform.rotation.eulerAngles / -100f);
        }
        else if (playerPosition == GameManager.SidePositions.Right)
        {
            powerUpSprite.transform.position = ball.transform.position; ;
            powerUpSprite.transform.Rotate(-ball.transform.rotation.eulerAngles / 100f);
        }
    }

    public override void PowerUpIsEnding()
    {
        // Undoes the 0.1 bounciness set at launch. The value is written to the ball's shared
        // physics material.
        ball.GetComponent<Collider2D>().sharedMaterial.bounciness = 0.88f;
        ballSprite.color = Color.white;
        ballSprite.enabled = true;

        // As the ball shrinks, the overlay colour switches between dark red and white in bands
        // about 0.3 scale units wide, which shows as flashing. Scales above 2.2 or at most 1 leave
        // the colour as it is.
        if (ball.transform.localScale.x > 1.9f && ball.transform.localScale.x < 2.2f)
        {
            powerUpSprite.color = new Color(0.5f, 0, 0);

        }
        else if (ball.transform.localScale.x > 1.6f && ball.transform.localScale.x <= 1.9f)
        {
            powerUpSprite.color = Color.white;
        }
        else if (ball.transform.localScale.x > 1.3f && ball.transform.localScale.x <= 1.6f)
        {
            powerUpSprite.color = new Color(0.5f, 0, 0);

        }
        else if (ball.transform.localScale.x > 1f && ball.transform.localScale.x <= 1.3f)
        {
            powerUpSprite.color = Color.white;
        }

        if (powerUpSprite.transform.localScale.x > 0.5f)
        {
            powerUpSprite.transform.localScale -= Vector3.one * Time.deltaTime * 0.75f;
        }
        // The ball shrinks by 10 scale units per second. At a 0.02 s step that is 0.2 per step, so
        // each colour band lasts about one or two steps.
        if (ball.transform.localScale.x > 1)
        {
            ball.transform.localScale -= Vector3.one * Time.deltaTime * 10;

            foreach (var particle in powerUpBackgroundParticles)
            {
                if (particle.isPlaying)
                {
                    particle.Stop();
                }
            }
        }
        else
        {
            // Snaps the ball to exactly scale 1, because the last shrink step can overshoot below
            // it.
            ball.transform.localScale = Vector3.one;
            ballSprite.color = Color.white;

            if (GameManager.Instance.gameState == GameManager.Game.Over)
            {
                // On game over this is the path that destroys the object, because the cancel in
                // NextState skips the timed destroy.
                Destroy(gameObject);
            }
        }

        powerUpSprite.transform.position = ball.transform.position;



    }
    public override void PlayThePreviousEffects()
    {
        // Zeroing velocity each Starting step holds the ball still while PowerUpIsStarting moves
        // it by its transform.
        ballRigidbody.velocity = Vector2.zero;

        if (ballPowerUpParticleSystem.isStopped)
        {
            ballPowerUpParticleSystem.Play();
        }
        // The first call shows the guide lines at alpha 0. Each later step raises alpha by 0.05
        // until it reaches 1.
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
        // Lines lose 0.1 alpha per Running step and are destroyed once alpha is no longer above 0.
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

        if (kindOfParticles == KindOfParticles.MadeWithASprite && !powerUpSprite.enabled)
        {
            powerUpSprite.enabled = true;
        }
    }

    public override void ConfigureThePowerUp(GameObject parent, GameManager.SidePositions position, string name, GameObject powerUpPrefab, Vector3 powerUpPosition)
    {
        powerUpName = name;
        playerAnimator = parent.GetComponentInChildren<Animator>();
        playerAnimator.StopPlayback();
        ResetTriggers();
        playerAnimator.SetTrigger("Supershot");

        // Gives the Ending phase half a second before NextState destroys the object. timeRunning
        // is left as it is.
        timeEnding = 0.5f;

        playerPosition = position;
        if (playerPosition == GameManager.SidePositions.Left)
        {
            gameObject.transform.Rotate(0, 0, 0);
        }
        else if (playerPosition == GameManager.SidePositions.Right)
        {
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
        SoundManager.Instance.playSfx("FX_Power_Voice_" + powerUpName);
        // Invoke finds the method by its name string, so renaming PlayPowerupSound silently stops
        // the delayed launch sound 1.5 s after start.
        Invoke("PlayPowerupSound", 1.5f);
        // The object is activated first because FixedUpdate runs only on active objects.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        powerUpState = PowerUpState.Starting;
    }

    private void PlayPowerupSound()
    {
        SoundManager.Instance.playSfx("FX_Power_" + powerUpName);
    }
    public override void ExecuteThePowerUp(GameManager.SidePositions position)
    {
        Vector2 velocity = Vector2.zero;
        velocity = new Vector2(15f, 0);
        // Low bounciness makes the ball lose most of its speed when it hits something while the
        // power-up is in effect.
        ball.GetComponent<Collider2D>().sharedMaterial.bounciness = 0.1f;

        if (playerPosition == GameManager.SidePositions.Right)
        {
            // This mirrors the launch for a Right-side owner: 15 - 2 × 15 gives (-15, 0).
            ballRigidbody.velocity = velocity - Vector2.right * velocity.x * 2f;
        }
        else if (playerPosition == GameManager.SidePositions.Left)
        {
            ballRigidbody.velocity = velocity;
        }

        // Marks the owner's power-up Ended as soon as the ball is fired, not when the effect
        // finishes. It also stops the owner's controller from being stunned.
        if (gameObject.transform.parent.tag == "Player")
        {
            GameManager.Instance.userPowerUpState = GameManager.PowerUpStates.Ended;
            GameManager.Instance.playerUserController.canBeStunned = false;
        }
        else if (gameObject.transform.parent.tag == "Enemy")
        {
            GameManager.Instance.cpuPowerUpState = GameManager.PowerUpStates.Ended;
            GameManager.Instance.cpuPlayerAI.canBeStunned = false;
        }

    }
    /// <summary>
    /// Empty, and FixedUpdate here never calls it during Ending.
    /// </summary>
    public override void TurnThePowerUpOff()
    {

    }
    public override void CancelThePowerUpFX()
    {
        // Forces Ending so PowerUpIsEnding shrinks the ball back. The owner's GameManager state is
        // set to Ended on every call without a check.
        powerUpState = PowerUpState.Ending;
        if (gameObject.transform.parent.tag == "Player")
        {
            GameManager.Instance.userPowerUpState = GameManager.PowerUpStates.Ended;
        }
        else if (gameObject.transform.parent.tag == "Enemy")
        {
            GameManager.Instance.cpuPowerUpState = GameManager.PowerUpStates.Ended;
        }

        if (powerUpLines != null)
        {
            Destroy(powerUpLines);
        }
        if (powerUpFade.color.a != 0)
        {
            powerUpFade.color = new Color(powerUpFade.color.r, powerUpFade.color.g, powerUpFade.color.b, 0);
        }

        // Resets the Ending timer on every cancel step, so the 0.5 s timeEnding starts counting
        // only after the goal or game-over state has cleared.
        timeCounter = 0;
        ballPowerUpParticleSystem.Stop();

    }
}
