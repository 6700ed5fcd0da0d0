/*
 * Runs a timed ball power-up through three phases, Starting, Running and Ending, on each physics
 * step. ConfigureThePowerUp sets the name, timing, position and player parent, and StartThePowerUp
 * sets the state to Starting. From then on FixedUpdate calls the current phase's handler, and
 * NextState advances timeCounter and the phase. Behaviour is picked by substring or exact tests on
 * powerUpName. During Starting the ball is held still while lines and a fade appear, most kinds
 * hide the ball in Running, and in Ending the ball reappears, is launched with a side-dependent
 * velocity and trail, and the object is then destroyed. An optional multiball burst spawns fake
 * ball clones on a timer.
 */
using UnityEngine;
using ElmeNex.Core.Utils;
using DG.Tweening;
using JsonFx.Json;
using UnityEngine.SceneManagement;
using System;

public class PowerUpTypeC : PowerUpFX, IMultiball
{

    public PowerUpTypeC()
    {
    }

    void Start()
    {
    }

    /// <summary>
    /// Each physics step runs the current phase, any pending multiball burst, then NextState;
    /// inside FixedUpdate, Time.deltaTime reports the fixed step, so every timer counts physics
    /// time.
    /// </summary>
    void FixedUpdate()
    {
        if (powerUpState == PowerUpState.Starting)
        {
            PlayThePreviousEffects();
            PowerUpIsStarting();
        }
        else if (powerUpState == PowerUpState.Running)
        {
            StopThePreviousEffects();
            PowerUpIsRunning();
        }
        else if (powerUpState == PowerUpState.Ending)
        {
            PowerUpIsEnding();
        }

        if(withMultiball)
        {
            ExecuteTheMultiball();
        }

        NextState();
    }

    public override void NextState()
    {
        // While the game is over or a goal is on, the power-up is cancelled on every step instead
        // of advancing, and the timer does not move.
        if (Singleton<GameManager>.Instance.gameState == GameManager.Game.Over || Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.Goal)
        {
            CancelThePowerUpFX();
        }
        else
        {
            previousPowerUpState = powerUpState;

            // Each phase counts timeCounter up to its own limit, then resets it to 0 and moves on
            // from Starting to Running to Ending; with timeRunning 1.0 and a 0.02 s step, Running
            // lasts about 50 steps.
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
                if (timeCounter < timeEnding)
                {
                    timeCounter += Time.deltaTime;
                }
                else
                {
                    // When Ending's time is up, the listed kinds return the ball's base particles
                    // to a lighter 30-particle, size 1.1 look and stop the trail PowerUpIsEnding
                    // started; Contains also matches variants such as Ease_MB, while Electric must
                    // match exactly.
                    if (powerUpName.Contains("Ease") ||
                        powerUpName.Contains("BackFoot") || 
                        powerUpName.Contains("MultiKick") ||
                        powerUpName.Contains("StraightIce") || 
                        powerUpName == "Electric" ||
                        powerUpName == "Electric_MB" ||
                        powerUpName.Contains("Bubble"))
                    {
                        ballParticleSystem.emissionRate = 30;
                        ballParticleSystem.maxParticles = 30;
                        ballParticleSystem.startSize = 1.1f;
                        ballParticleSystem.Play();
                        if (powerUpName.Contains("Ease"))
                        {
                            if (powerUpName == "Ease")
                            {
                                waterParticles.Stop();
                            }
                            else if (powerUpName == "Ease_MB")
                            {
                                easeMBParticles.Stop();
                            }
                        }
                        else if (powerUpName.Contains("BackFoot"))
                        {
                            if (powerUpName == "BackFoot")
                            {
                                waterParticles.Stop();
                            }
                            else if (powerUpName == "BackFootLine") 
                            {
                                lineRedBlueParticles.Stop();
                            }
                        }
                        else if (powerUpName.Contains("MultiKick"))
                        {
                            // MultiKick, StraightIce, Electric, Bubble and Poison also return the
                            // ball to its Normal state here.
                            ballController.ballState = BallController.BallState.Normal;
                            sandBlueParticles.Stop();
                        }
                        else if (powerUpName.Contains("StraightIce")) 
                        {
                            ballController.ballState = BallController.BallState.Normal;
                            iceParticles.Stop();
                        }
                        else if (powerUpName == "Electric" ||
                                 powerUpName == "Electric_MB") 
                        {
                            ballController.ballState = BallController.BallState.Normal;
                            electricParticles.Stop();
                        }
                        else if (powerUpName.Contains("Bubble")) 
                        {
                            ballController.ballState = BallController.BallState.Normal;
                            bubbleParticles.Stop();
                        }
                    }
                    else if (powerUpName.Contains("Poison"))
                    {
                        ballController.ballState = BallController.BallState.Normal;
                        ballParticleSystem.Play();
                    }

                    // The PowerUp was Ended.
                    if (transform.parent.tag == "Player")
                    {
                        // The parent tag comes from ConfigureThePowerUp parenting this object to
                        // the player, and picks whether the player's or the CPU's power-up slot is
                        // marked ended before destruction.
                        Singleton<GameManager>.Instance.userPowerUpState = GameManager.PowerUpStates.Ended;
                    }
                    else if (transform.parent.tag == "Enemy")
                    {
                        Singleton<GameManager>.Instance.cpuPowerUpState = GameManager.PowerUpStates.Ended;
                    }

                    Destroy(this.gameObject);
                }
            }
        }
    }

    public override void PowerUpIsStarting()
    {
    }

    public override void PowerUpIsRunning()
    {
        // These kinds hide the ball during Running, and the activeSelf check makes the sound play
        // only on the first Running step.
        if(powerUpName.Contains("Ease") || 
           powerUpName.Contains("BackFoot") || 
           powerUpName.Contains("MultiKick") || 
           powerUpName.Contains("Poison") ||
           powerUpName.Contains("StraightIce") ||
           powerUpName == "Electric" ||
           powerUpName == "Electric_MB" ||
           powerUpName.Contains("Bubble")) {
            if (ball.activeSelf)
            {
                Singleton<SoundManager>.Instance.playSfx("FX_Power_" + powerUpName);
                ball.SetActive(false);
            }

            if (powerUpName.Contains("Poison"))
            {
                // Poison stops its main particle and emits a single particle on every Running
                // step.
                powerUpMainParticle.Stop();
                powerUpMainParticle.Emit(1);
            }
        }
        else if (!powerUpExecuted)
        {
            // Other kinds launch the ball once; powerUpExecuted keeps later Running steps from
            // launching it again.
            ExecuteThePowerUp(playerPosition);
            powerUpExecuted = true;
        }
    }

    public override void PowerUpIsEnding()
    {
        // Runs on every Ending step, but the work inside the ball.activeSelf check happens only on
        // the first one, because that step shows the ball again.
        if(powerUpName.Contains("Ease") || 
           powerUpName.Contains("MultiKick") || 
           powerUpName.Contains("Poison") || 
           powerUpName.Contains("BackFoot") || 
           powerUpName.Contains("StraightIce") || 
           powerUpName == "Electric" ||
           powerUpName == "Electric_MB" ||
           powerUpName.Contains("Bubble"))
        {
            // The comparison is exact, so only names equal to Poison, PoisonYellow or Bubble skip
            // the heavier 200-particle, size 1.4 setting, and a name like Bubble_MB still gets it.
            if (powerUpName != "Poison" && 
                powerUpName != "PoisonYellow" &&
                powerUpName != "Bubble") 
            {
                ballParticleSystem.emissionRate = 200;
                ballParticleSystem.maxParticles = 200;
                ballParticleSystem.startSize = 1.4f;
            }
            if (!ball.activeSelf)
            {
                ball.SetActive(true);
                // Every trail is cleared first so that only the one chosen below plays on the
                // relaunched ball.
                StopAllBallParticles();
                this.gameObject.SetActive(true);
                ballParticleSystem.Stop();
                // The ball is thrown from the player's PowerUpTransform; the state set below for
                // MultiKick, StraightIce, Electric, Bubble and Poison stays on the ball until
                // NextState returns it to Normal.
                ExecuteThePowerUp(playerPosition);

                if (powerUpName.Contains("Poison"))
                {
                    powerUpMainParticle.Stop();
                    ballController.ballState = BallController.BallState.Poison;
                }
                else if (powerUpName.Contains("Ease"))
                {
                    if (powerUpName == "Ease")
                    {
                        waterParticles.Play();
                    }
                    else if (powerUpName == "Ease_MB") 
                    {
                        easeMBParticles.Play();
                    }
                }
                else if (powerUpName.Contains("BackFoot"))
                {
                    if (powerUpName == "BackFoot")
                    {
                        waterParticles.Play();
                    }
                    else if(powerUpName == "BackFootLine")
                    {
                        lineRedBlueParticles.Play();
                    }
                }
                else if (powerUpName.Contains("MultiKick"))
                {
                    ballController.ballState = BallController.BallState.Teleport;
                    sandBlueParticles.Play();
                }
                else if (powerUpName.Contains("StraightIce")) 
                {
                    ballController.ballState = BallController.BallState.Ice;
                    iceParticles.Play();
                }
                else if (powerUpName == "Electric" ||
                         powerUpName == "Electric_MB") 
                {
                    ballController.ballState = BallController.BallState.Electric;
                    electricParticles.Play();
                }
                else if (powerUpName.Contains("Bubble")) 
                {
                    ballController.ballState = BallController.BallState.Bubble;
                    bubbleParticles.Play();
                }
            }
        }
        else if (powerUpName.Contains("BackFoot"))
        {
            if (!ball.activeSelf)
            {
                ball.SetActive(true);
                StopAllBallParticles();
                this.gameObject.SetActive(true);
                ExecuteThePowerUp(playerPosition);
            }
        }

        if (powerUpFade.color.a != 0)
        {
            powerUpFade.color = new Color(powerUpFade.color.r, powerUpFade.color.g, powerUpFade.color.b, 0);
        }

        // With startAgain set, the cycle goes back to Starting instead of winding down, and the
        // flag is cleared so each request repeats the cycle once.
        if (startAgain)
        {
            powerUpState = PowerUpState.Starting;
            startAgain = false;
        }
        else
        {
            // Otherwise the power-up's own visuals are stopped by how they are built: sprite-based
            // background systems or one main particle system.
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
            else if (kindOfParticles == KindOfParticles.MadeWithParticles)
            {
                if (!powerUpMainParticle.isStopped)
                {
                    powerUpMainParticle.Stop();
                }
            }

            if (powerUpIsActive)
                powerUpIsActive = false;
        }
    }

    /// <summary>
    /// Stops every trail on the ball, including ones this class never starts, so none carries over.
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

    /// <summary>
    /// Called on every Starting step: zeroing the velocity each step holds the ball still while the
    /// charge-up particles keep playing and the lines fade in.
    /// </summary>
    public override void PlayThePreviousEffects()
    {
        ballRigidbody.velocity = Vector2.zero;

        if (ballPowerUpParticleSystem.isStopped)
        {
            ballPowerUpParticleSystem.Play();
        }

        // The lines start fully transparent and gain 0.05 alpha per step, reaching 1 after 20
        // steps; reading .material gives this renderer its own material copy, so objects sharing
        // the material are not changed.
        if (!powerUpLines.activeSelf)
        {
            powerUpLines.SetActive(true);
            powerUpLines.GetComponent<Renderer>().material.color = new Color(powerUpLines.GetComponent<Renderer>().material.color.r, powerUpLines.GetComponent<Renderer>().material.color.g, powerUpLines.GetComponent<Renderer>().material.color.b, 0f);
        }
        else
        {
            if (powerUpLines.GetComponent<Renderer>().material.color.a < 1)
            {
                powerUpLines.GetComponent<Renderer>().material.color = new Color(powerUpLines.GetComponent<Renderer>().material.color.r, powerUpLines.GetComponent<Renderer>().material.color.g, powerUpLines.GetComponent<Renderer>().material.color.b, powerUpLines.GetComponent<Renderer>().material.color.a + 0.05f);
            }
        }

        // The fade overlay stays at half alpha for all of Starting and is cleared once Running
        // begins.
        if (powerUpFade.color.a != 0.5f)
        {
            powerUpFade.color = new Color(powerUpFade.color.r, powerUpFade.color.g, powerUpFade.color.b, 0.5f);
        }

        if (!powerUpIsActive)
            powerUpIsActive = true;
    }

    public override void StopThePreviousEffects()
    {
        // Called on every Running step; only the exact name BackFoot keeps its charge particles
        // playing through Running.
        if (ballPowerUpParticleSystem.isPlaying && powerUpName != "BackFoot")
        {
            ballPowerUpParticleSystem.Stop();
        }

        // The lines lose 0.1 alpha per step, so from full opacity they are gone after 10 steps,
        // and then the object is destroyed.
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

        if (kindOfParticles == KindOfParticles.MadeWithASprite && !this.powerUpSprite.enabled)
        {
            powerUpSprite.enabled = true;
        }
    }

    /// <summary>
    /// Must be called before StartThePowerUp: it sets the name that every later branch tests, the
    /// Running duration, the spawn point and the owning parent.
    /// </summary>
    public override void ConfigureThePowerUp(GameObject parent, GameManager.SidePositions position, string name, GameObject powerUpPrefab, Vector3 powerUpPosition)
    {
        powerUpName = name;
        playerAnimator = parent.GetComponentInChildren<Animator>();

        playerAnimator.StopPlayback();

        ResetTriggers();

        // Checks run in order, so Bubble is tested first; each recognised kind gets a 1-second
        // Running phase and its player animation, and names matching none keep the inherited
        // timeRunning.
        if (powerUpName.Contains("Bubble")) {
            timeRunning = 1.0f;
            playerAnimator.SetTrigger("SuperMultiKick");
            // Bubble, Ease, BackFoot and MultiKick appear one unit above the given point; Poison
            // uses the parent's position, and StraightIce and Electric use the point itself.
            gameObject.transform.position = (powerUpPosition + Vector3.up * 1.0f);
        }
        else if (powerUpName.Contains("Ease"))
        {
            timeRunning = 1.0f;
            playerAnimator.SetTrigger("SupershotEase");
            gameObject.transform.position = powerUpPosition + Vector3.up * 1.0f;
        }
        else if(powerUpName.Contains("BackFoot"))
        {
            timeRunning = 1.0f;
            playerAnimator.SetTrigger("SuperBackFoot");
            gameObject.transform.position = powerUpPosition + Vector3.up * 1.0f;
        }
        else if(powerUpName.Contains("MultiKick"))
        {
            timeRunning = 1.0f;
            playerAnimator.SetTrigger("SuperMultiKick");
            gameObject.transform.position = powerUpPosition + Vector3.up * 1.0f;
        }
        else if(powerUpName.Contains("Poison"))
        {
            playerAnimator.SetTrigger("SuperPoison");
            timeRunning = 1.0f;
            gameObject.transform.position = parent.transform.position;
        }
        else if(powerUpName.Contains("StraightIce"))
        {
            timeRunning = 1.0f;
            playerAnimator.SetTrigger("SupershotEase");
            gameObject.transform.position = powerUpPosition;
        }
        else if (powerUpName == "Electric" ||
                 powerUpName == "Electric_MB")
        {
            timeRunning = 1.0f;
            playerAnimator.SetTrigger("SupershotEase");
            gameObject.transform.position = powerUpPosition;
        }

        playerPosition = position;
        if(playerPosition == GameManager.SidePositions.Left)
        {
            // A right-side player turns the effect 180 degrees about Y to mirror it; a left-side
            // turn of 0 leaves it as it is.
            gameObject.transform.Rotate(0, 0, 0);
        } else if(playerPosition == GameManager.SidePositions.Right)
        {
            gameObject.transform.Rotate(0, 180, 0);
        }

        // Parenting to the player lets NextState and CancelThePowerUpFX read Player or Enemy from
        // the parent tag, and lets ExecuteThePowerUp find PowerUpTransform.
        gameObject.transform.parent = parent.transform;

        if (powerUpName.Contains("Ease") || 
            powerUpName.Contains("BackFoot") || 
            powerUpName.Contains("MultiKick") || 
            powerUpName.Contains("Poison") || 
            powerUpName.Contains("StraightIce") || 
            powerUpName == "Electric" ||
            powerUpName == "Electric_MB" ||
            powerUpName.Contains("Bubble")) 
        {
            // For these kinds the given prefab is moved under the player and hidden.
            powerUpPrefab.transform.parent = parent.transform;
            powerUpPrefab.transform.gameObject.SetActive(false);
        }
    }

    public override void SetPowerUpPosition(GameManager.SidePositions position)
    {
        playerPosition = position;
        if (playerPosition == GameManager.SidePositions.Left)
        {
            gameObject.transform.Rotate(0, 0, 0);
        }
        else if (playerPosition == GameManager.SidePositions.Right)
        {
            gameObject.transform.Rotate(0, 180, 0);
        }
    }

    /// <summary>
    /// Entry point of the cycle: once the state is Starting, FixedUpdate begins stepping through
    /// the phases.
    /// </summary>
    public override void StartThePowerUp()
    {
        Singleton<SoundManager>.Instance.playSfx("FX_Power_Load_PowerUp", 0.8f);
        Singleton<SoundManager>.Instance.playSfx("FX_Power_Voice_" + powerUpName);

        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }

        powerUpState = PowerUpState.Starting;
    }

    public override void ExecuteThePowerUp(GameManager.SidePositions position)
    {
        Vector2 force = new Vector2(10, 6);

        if (powerUpName.Contains("StraightIce") || 
            powerUpName == "Electric" ||
            powerUpName == "Electric_MB" ||
            powerUpName.Contains("Bubble")) 
        {
            force = new Vector2(10, 6);
        }

        // Transform.Find looks under the player for a child named PowerUpTransform; the x speed is
        // negated for a right-side player, so (10, 6) becomes (-10, 6).
        ball.transform.position = gameObject.transform.parent.Find("PowerUpTransform").transform.position;
        if (playerPosition == GameManager.SidePositions.Right) 
        {
            ballRigidbody.velocity = new Vector2(-1 * force.x, force.y);
        } else if (playerPosition == GameManager.SidePositions.Left) 
        {
            ballRigidbody.velocity = new Vector2(force.x, force.y);
        }
    }

    public override void TurnThePowerUpOff()
    {
    }

    /// <summary>
    /// Called from NextState on each step while the game is over or a goal is on: it jumps to
    /// Ending, marks the owner's power-up ended, removes the lines and fade, resets the timer, and
    /// shows the ball again with its particles stopped, without destroying this object.
    /// </summary>
    public override void CancelThePowerUpFX()
    {
        powerUpState = PowerUpState.Ending;

        if(transform.parent.tag == "Player")
        {
            Singleton<GameManager>.Instance.userPowerUpState = GameManager.PowerUpStates.Ended;
        } else if(transform.parent.tag == "Enemy")
        {
            Singleton<GameManager>.Instance.cpuPowerUpState = GameManager.PowerUpStates.Ended;
        }

        if (powerUpLines != null) 
        {
            Destroy(powerUpLines);
        }

        if (powerUpFade.color.a != 0)
        {
            powerUpFade.color = new Color(powerUpFade.color.r, powerUpFade.color.g, powerUpFade.color.b, 0);
        }

        timeCounter = 0;

        if (!ball.activeSelf)
        {
            ball.SetActive(true);
        }

        ballPowerUpParticleSystem.Stop();
        ballController.StopAllParticles();
    }

    public void ExecuteTheMultiball()
    {
        // Waits until multiballTimeCounter passes timeWhenTheBurstStarts, then fires one fake ball
        // per entry of ballsVelocityArray: the first at once, and each later one after
        // burstElapsedTime reaches timeBetweenBalls.
        if(multiballTimeCounter > timeWhenTheBurstStarts)
        {
            if (launchedBalls < ballsVelocityArray.Length)
            {
                if (launchedBalls > 0 && burstElapsedTime < timeBetweenBalls)
                {
                    burstElapsedTime += Time.deltaTime;
                }
                else
                {
                    burstElapsedTime = 0;
                    // side mirrors each preset velocity for a right-side player, so an entry of
                    // (8, 12) becomes (-8, 12).
                    int side = (playerPosition == GameManager.SidePositions.Left) ? 1 : -1;
                    // Clones the ball held in the field; the local variable then refers to the
                    // clone, which is tagged, flagged fake and given fakeBallsLifetime.
                    GameObject ball = Instantiate(this.ball);
                    ball.tag = "FakeBall";
                    ball.SetActive(true);
                    ball.GetComponent<BallController>().theBallIsFake = true;
                    ball.GetComponent<BallController>().maxTimeTheFakeBallIsInTheGame = fakeBallsLifetime;
                    ball.GetComponent<Rigidbody2D>().velocity = new Vector2(ballsVelocityArray[launchedBalls].x * side, ballsVelocityArray[launchedBalls].y);
                    launchedBalls++;
                }
            }
            else {
                // Once every ball is launched, clearing the flag stops FixedUpdate from calling
                // this again.
                withMultiball = false;
            }
        }
        else
        {
            multiballTimeCounter += Time.deltaTime;
        }
    }
}
