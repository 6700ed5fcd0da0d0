using System;
using System.Linq;
using ElmeNex.Core.Utils;
using UnityEngine;

/// <summary>
/// Helper class for the Type D Power Ups, such as Crossbar, ScissorKicks and MultiShot.
/// This is the one powerups that work under Animation Controller
/// </summary>
public class PowerUpTypeD : PowerUpFX
{
    #region Start, Update and Fixed Update

    public PowerUpTypeD(){}

    void Start() {}
	
    void FixedUpdate ()
	{
		if (powerUpState == PowerUpState.Starting) {
			PlayThePreviousEffects();
			PowerUpIsStarting();
		}
		else if (powerUpState == PowerUpState.Running) {
			StopThePreviousEffects();
			PowerUpIsRunning();
		}
		else if (powerUpState == PowerUpState.Ending) {
			PowerUpIsEnding();
		}
            
	    if(withMultiball)
	        ExecuteTheMultiball();
        NextState();
	}

    #endregion

    #region Booleans and Enums

    public override void NextState()
    {
        // Checks if the Game has ended
        if (Singleton<GameManager>.Instance.gameState == GameManager.Game.Over ||
            Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.Goal)
        {
            CancelThePowerUpFX();
			return;
        }

        // Saves the current power up state for checking what was happening a before and change the behaviour respectively for a short time
        previousPowerUpState = powerUpState;

        // First Condition: the PowerUp is Prepared. When the desired time is the same as the counter, we play the sound warning the PowerUp is about to be executed, and changed the state to Running
        if (powerUpState == PowerUpState.Starting)
        {
            if (timeCounter < timeStarting)
                timeCounter += Time.deltaTime;
            else if (powerUpState != PowerUpState.Running)
            {
                if (powerUpName != "Crossbar2" && powerUpName != "ScissorKick") //These two powerups have their own timing for the sound
                    Singleton<SoundManager>.Instance.playSfx("FX_Power_" + powerUpName);

                timeCounter = 0;
                powerUpState = PowerUpState.Running;
            }
        }
        // Second Condition: the Power Up is being executed. When the desired time is the same as the counter, the state is changed to Ending
        else if (powerUpState == PowerUpState.Running)
        {
            if (timeCounter < timeRunning)
                timeCounter += Time.deltaTime;
            else
            {
                if (powerUpName == "ScissorKick")
                    Singleton<SoundManager>.Instance.playSfx("FX_Power_" + powerUpName);

                timeCounter = 0;
                powerUpState = PowerUpState.Ending;
            }
        }
        // Third Condition: the Power Up is about to end. When the desired time is the same as the counter, the state is changed starting once more. The script is then stopped.
        else if (powerUpState == PowerUpState.Ending)
        {
            if (timeCounter < timeEnding)
                timeCounter += Time.deltaTime;
            else
            {
                //Stops the Particles of the ball
                StopBallParticles();
                /* The state of the power up gets registered on the Game Manager to know when to replenish the power up meter */
                if (transform.parent.tag == "Player")
                    Singleton<GameManager>.Instance.userPowerUpState = GameManager.PowerUpStates
                        .Ended;
                else if (transform.parent.tag == "Enemy")
                    Singleton<GameManager>.Instance.cpuPowerUpState = GameManager.PowerUpStates
                        .Ended;

                //Destroy the entire gameobject of the power up
                Destroy(gameObject);
            }
        }
    }
    #endregion

    #region Utilities for States

    private void StopBallParticles()
    {
        // Scissor Kicks
        if (powerUpName.Contains("ScissorKick"))
        {
            if (powerUpName == "ScissorKickIce") {
                if (ballController.ballState == BallController.BallState.Ice)
                    ballController.ballState = BallController.BallState.Normal;
            } else if (powerUpName == "ScissorKickThunder") {
                thunderRedParticles.Stop();
            } else if (powerUpName == "ScissorKick") {
                fireParticles.Stop();

                if (ballController.ballState == BallController.BallState.Burn)
                    ballController.ballState = BallController.BallState.Normal;
            }
        }
        // Crossbars
        else if (powerUpName == "Crossbar") {
            lineParticles.Stop();
        } else if (powerUpName == "Crossbar_MB") {
            crossbarMBParticles.Stop();
        } else if (powerUpName == "Crossbar2") {
            circleParticles.Stop();
        } else if (powerUpName == "Crossbar2Thunder") {
            thunderParticles.Stop();
        } else if (powerUpName == "Crossbar_Bubble") {
            bubbleParticles.Stop();
        } else if (powerUpName == "MassiveThunder") {
            thunderParticles.Stop();
        } else if (powerUpName.Contains("Crossbar3")) {
            easeMBLightBlueParticles.Stop();
        }
    }
    
    public override void PowerUpIsStarting() { }

    /// <summary>
    /// Players the effect when the PowerUp is about to be executed.
    /// </summary>
    public override void PowerUpIsRunning()
    {
        if (powerUpName == "MassiveThunder")
        {
            if (massiveThunderParticles.isStopped)
                massiveThunderParticles.Play();
            
            if (thunderParticles.isStopped)
                thunderParticles.Play();
        }

        // Checks if the power up is one of the Multi-Shots powers
        else if (powerUpName.Contains("Multishot"))
        {
            if (powerUpName.Contains("Multishot_Rock"))
            {
                if (ballController.ballState != BallController.BallState.RockBlue)
                    ballController.ballState = BallController.BallState.RockBlue;
            }
            else
            {
                ballSprite.enabled = false;
                ballController.redWhiteBall.enabled = true;
            } 

            if (!powerUpMainParticle.isPlaying)
                powerUpMainParticle.Play();
           
        }
        // Checks if the Power up is one of the Crossbars
        else if (powerUpName.Contains("Crossbar"))
        {
            // The execution of the Crossbars is a bit different. Now the velocity of the ball is turned 0, so the ball remains static in it's position
            if (ballRigidbody.isKinematic) return;
            transform.parent.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
            ballRigidbody.isKinematic=true;
            
            if (powerUpName == "Crossbar")
                lineParticles.Play();
            else if (powerUpName == "Crossbar_MB")
                crossbarMBParticles.Play();
            else if (powerUpName == "Crossbar2")
                circleParticles.Play();
            else if (powerUpName == "Crossbar2Thunder")
                thunderParticles.Play();
            else if (powerUpName == "Crossbar_Bubble")
            {
                if (ballController.ballState != BallController.BallState.Bubble)
                    ballController.ballState = BallController.BallState.Bubble;
            }
            else if(powerUpName.Contains("Crossbar3"))
                easeMBLightBlueParticles.Play();
        }
        // Here the Ice Power Up that doesn't give effect to the ball is executed.
        else if (powerUpName.Contains("Ice") && powerUpName != "ScissorKickIce")
        {
            foreach(ParticleSystem ps in powerUpParticles)
                if (ps.isStopped)
                    ps.Play();
                else
                    break;
        }
        else if (powerUpName == "ScissorKickIce")
        {
            if (ballController.ballState == BallController.BallState.Normal)
                ballController.ballState = BallController.BallState.Ice;
        }
        else if (powerUpName == "ScissorKickThunder")
        {
            thunderRedParticles.Play();
        }
    }

    public override void PowerUpIsEnding()
    {
        if (!powerUpExecuted)
        {
            ExecuteThePowerUp(playerPosition);
            powerUpExecuted = true;
            // The ColdBall and Multishot PowerUp get ended in this part of the script
            if (powerUpName == "Ice_Left" || powerUpName == "Ice_Right" || powerUpName=="Multishot")
            {
                if (ballController.ballState == BallController.BallState.Ice)
                    ballController.ballState = BallController.BallState.Normal;

                foreach(ParticleSystem ps in powerUpParticles)
                    if (ps.isPlaying)
                        ps.Stop();
                    else 
                        break;

                if (ballController.redWhiteBall.enabled)
                {
                    ballSprite.enabled = true;
                    ballController.redWhiteBall.enabled = false;
                }
            }
            else if (powerUpName.Contains("Multishot_Rock"))
            {
                if (ballController.ballState == BallController.BallState.RockBlue)
                    ballController.ballState = BallController.BallState.Normal;
            }
            // In this case, the power up was over and the particles were still playing when the game ended
            else if (powerUpName == "Crossbar_Particles")
            {
                if (bubbleParticles.isPlaying)
                    bubbleParticles.Stop();
            }
            // The Scissor Kick Fire will turn back the particles on while its ending
            else if (powerUpName.Contains("ScissorKick"))
            {
                if(powerUpName=="ScissorKick")
                {
                    fireParticles.Play();
                    if(ballController.ballState != BallController.BallState.Burn)
                        ballController.ballState = BallController.BallState.Burn;
                }
            }
        }
    }

    /// <summary>
    /// This method is used when the user begins to activate the power up, or by the CPU. It plays the effects about the
    /// position and the fade-in. Bear in mind that the GameObjects involced in this script must be present in the scene and be disabled
    /// </summary>
    public override void PlayThePreviousEffects()
    {
        ballRigidbody.velocity = Vector2.zero;

        // The Ball Particle
        if ( ballPowerUpParticleSystem.isStopped ) { ballPowerUpParticleSystem.Play(); }
        
        // The Green Lines
        if ( !powerUpLines.activeSelf ) // If the object isn't active, then activate it and put it invisible 
        {
            powerUpLines.SetActive(true);
            powerUpLines.GetComponent<Renderer>().material.color = new Color( powerUpLines.GetComponent<Renderer>().material.color.r, powerUpLines.GetComponent<Renderer>().material.color.g, powerUpLines.GetComponent<Renderer>().material.color.b, 0.0f);
        }
        // Otherwise, keep adding alpha to it
        else if ( powerUpLines.GetComponent<Renderer>().material.color.a < 1 )
            powerUpLines.GetComponent<Renderer>().material.color = new Color( powerUpLines.GetComponent<Renderer>().material.color.r, powerUpLines.GetComponent<Renderer>().material.color.g, powerUpLines.GetComponent<Renderer>().material.color.b, powerUpLines.GetComponent<Renderer>().material.color.a + 0.05f );

        // The Black Fade In
        if ( powerUpFade.color.a != 0.5f )
            powerUpFade.color = new Color( powerUpFade.color.r, powerUpFade.color.g, powerUpFade.color.b, 0.5f );

        if ( !powerUpIsActive )
            powerUpIsActive = true;
    }

    public override void StopThePreviousEffects()
    {
        // Ball Particle
        if ( ballPowerUpParticleSystem.isPlaying ) { ballPowerUpParticleSystem.Stop(); }

        // Green Lines
        if ( powerUpLines != null && powerUpLines.GetComponent<Renderer>().material.color.a > 0.0f )
            powerUpLines.GetComponent<Renderer>().material.color = new Color(
                powerUpLines.GetComponent<Renderer>().material.color.r,
                powerUpLines.GetComponent<Renderer>().material.color.g, 
                powerUpLines.GetComponent<Renderer>().material.color.b,
                powerUpLines.GetComponent<Renderer>().material.color.a - 0.1f );
        else
            Destroy( powerUpLines );

        // The Black Fade Out
        if ( powerUpFade.color.a != 0.0f)
            powerUpFade.color = new Color( powerUpFade.color.r, powerUpFade.color.g, powerUpFade.color.b, 0.0f );

        // Re-enabling the animated power
        if ( kindOfParticles == KindOfParticles.MadeWithASprite && !powerUpSprite.enabled )
            powerUpSprite.enabled = true;
    }
    #endregion

    #region Position, State Changes and Power up Execution
    
    public override void ConfigureThePowerUp(GameObject parent, GameManager.SidePositions position, string name, GameObject powerUpPrefab, Vector3 powerUpPosition)
    {
        playerAnimator = parent.GetComponentInChildren<Animator>();
        playerAnimator.StopPlayback();
        
        ResetTriggers();
        
        // Let's name the Cold Ball power up according to the prefab name
        if (name == "Ice")
            powerUpName = name + "_" + position;
        else
            powerUpName = name;
        
        // PowerUps with different triggers
        if(powerUpName=="Ice_Left" || powerUpName=="Ice_Right" ||powerUpName=="MassiveThunder")
            playerAnimator.SetTrigger("SuperHeadshot");

        else if (powerUpName.Contains("Multishot"))
            playerAnimator.SetTrigger("SuperHeadshot");

        else if (powerUpName.Contains("ScissorKick") || powerUpName == "Crossbar3")
            playerAnimator.SetTrigger("SuperScissorKick");

        else if (powerUpName == "Crossbar" || powerUpName == "Crossbar_MB" || powerUpName == "Crossbar_Bubble")
            playerAnimator.SetTrigger("SuperCrossbar");

        else if (powerUpName == "Crossbar2" || powerUpName == "Crossbar2Thunder")
            playerAnimator.SetTrigger("SuperCrossbar2");

        else
            playerAnimator.SetTrigger("SuperScissorKick");

        // Let the position of the sprite be updated for the correct alignment
        SetPowerUpPosition( position );

        if (powerUpName.Contains("Multishot"))
        {
            powerUpParticles = gameObject.GetComponentsInChildren<ParticleSystem>();
            if ( playerPosition == GameManager.SidePositions.Right)
                parent.transform.position = powerUpPosition + Vector3.right + Vector3.down * 0.5f;
            else if ( playerPosition == GameManager.SidePositions.Left)
                parent.transform.position = powerUpPosition + Vector3.left + Vector3.down * 0.5f;
            
            // Specific time manipulation of the power up
            timeStarting = 1.0f;
            timeRunning = 1.0f;
            
            // Disables the dust
            powerUpPrefab.transform.gameObject.SetActive(false);
        }

        else if (powerUpName.Contains("ScissorKick") || powerUpName.Contains("Crossbar"))
        {
            ballRigidbody.velocity = Vector2.zero;
            
            if ( playerPosition == GameManager.SidePositions.Right)
                parent.transform.position = powerUpPosition +  Vector3.down * 0.325f + Vector3.right * 0.75f;
            else if ( playerPosition == GameManager.SidePositions.Left)
                parent.transform.position = powerUpPosition + Vector3.down * 0.325f + Vector3.left * 0.75f;
            
            // Specific time manipulation of the power up
            timeStarting = 1.0f;
            timeRunning = 1.0f;
            
            if (powerUpName.Contains("Crossbar") && powerUpName!="Crossbar3")
                timeRunning = 2.0f;
            
            // Disables the dust
            powerUpPrefab.transform.gameObject.SetActive(false);
        }
        else if ((powerUpName.Contains("Ice") && powerUpName!="ScissorKickIce" )|| powerUpName=="MassiveThunder")
        {
            powerUpParticles = gameObject.GetComponentsInChildren<ParticleSystem>();
            if ( playerPosition == GameManager.SidePositions.Right)
                parent.transform.position = powerUpPosition + Vector3.right + Vector3.down * 0.5f;
            else if ( playerPosition == GameManager.SidePositions.Left)
                parent.transform.position = powerUpPosition + Vector3.left + Vector3.down * 0.5f;
            
            // Specific time manipulation of the power up
            timeStarting = 1.0f;
            timeRunning = 1.0f;
            
            // Disables the dust
            powerUpPrefab.transform.gameObject.SetActive(false);
        }

        // Attach the power up to the user
        gameObject.transform.parent = parent.transform;

        // Position it exactly where it'll be rendered and executed
        gameObject.transform.position = powerUpPosition;
    }

    public override void SetPowerUpPosition(GameManager.SidePositions position)
    {
        playerPosition = position;

        // On the right side the power up is rotated, except for the Ice, Multishot_Rock and Crossbar3 power ups
        if ( playerPosition == GameManager.SidePositions.Left ){ gameObject.transform.Rotate(0.0f, 0.0f, 0.0f); }
        else if(playerPosition == GameManager.SidePositions.Right && !powerUpName.Contains("Ice") && !powerUpName.Contains("Multishot_Rock")  && !powerUpName.Contains("Crossbar3"))
            transform.Rotate(Vector3.up, 140.0f);
    }

    /// <summary>
    /// This method is called when the user activates it's power up. A timer is activated to count the time with the start of the power up, 
    /// which predicts what time it will be executed.
    /// </summary>
    public override void StartThePowerUp()
    { 
        Singleton<SoundManager>.Instance.playSfx("FX_Power_Load_PowerUp", 0.8f, false);

        if (powerUpName== "Ice_Left" || powerUpName == "Ice_Right")
            Singleton<SoundManager>.Instance.playSfx("FX_Power_Voice_Ice");
        else
            Singleton<SoundManager>.Instance.playSfx("FX_Power_Voice_" + powerUpName);

        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        if (powerUpName == "Crossbar2")
           Invoke(nameof(PlaySoundDelayed),.5f);
        
        powerUpState = PowerUpState.Starting;
    }
    
    private void PlaySoundDelayed()
    {
        Singleton<SoundManager>.Instance.playSfx("FX_Power_" + powerUpName);
    }

    /// <summary>
    /// When the power up is ready to be executed, the ball starts to be affected. Depending on PowerUp, the power affects how the ball behaves and no player can
    /// hit the ball.
    /// </summary>
    public override void ExecuteThePowerUp(GameManager.SidePositions position)
    {
        Vector2[] velocities = {new Vector2(17.5f,-1.5f), new Vector2(17.5f,-3.0f), new Vector2(17.5f,-7.5f)};
        var velocity = velocities[UnityEngine.Random.Range(0, 3)];

        if (powerUpName.Contains("Multishot") || (powerUpName.Contains("Ice") && powerUpName != "ScissorKickIce"))
        {
            powerUpMainParticle.Stop();
            if(powerUpName.Contains("Ice"))
                ballController.ballState = BallController.BallState.Normal;
        }
        else if (powerUpName.Contains("Crossbar"))
        {
            transform.parent.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
            ballRigidbody.isKinematic=false;
        }

        if (playerPosition == GameManager.SidePositions.Right)
            ballRigidbody.velocity = (velocity) - Vector2.right * velocity.x * 2;
        else if (playerPosition == GameManager.SidePositions.Left)
            ballRigidbody.velocity = velocity;
    }

    public override void TurnThePowerUpOff()
    {
    }

    public override void CancelThePowerUpFX()
    {
        //Finishes the PowerUp Behaviour
        powerUpState = PowerUpState.Ending;

        // The state of the power up gets registered on the Game Manager to know when to replenish the power up meter.
        if (transform.parent.tag == "Player")
            Singleton<GameManager>.Instance.userPowerUpState = GameManager.PowerUpStates.Ended;
        else if (transform.parent.tag == "Enemy")
            Singleton<GameManager>.Instance.cpuPowerUpState = GameManager.PowerUpStates.Ended;

        // Destroys all the elements instantiates in the scene related to the Power Up
        if(powerUpLines != null)
            Destroy(powerUpLines);

        // Sets the black fxade to 0 if that's not already the behaviour
        if ( powerUpFade.color.a != 0.0f)
            powerUpFade.color = new Color( powerUpFade.color.r, powerUpFade.color.g, powerUpFade.color.b, 0.0f );

        timeCounter = 0.0f;
        StopBallParticles();
        ballPowerUpParticleSystem.Stop();
    }
    #endregion

    #region Abilities to Freeze or Burn Players
    
    /// <summary>
    /// If the player(s) touches the HandPowerUp Collider, when the power has it's effect, they are frozen, so they can't play
    /// </summary>
    /// <param name="collider">Player's Feet</param> 
    private void OnTriggerEnter2D( Collider2D collider )
    {
		if (powerUpName != "Crossbar3")
		{
            if ( collider.gameObject.name == "Player CPU" && Singleton<GameManager>.Instance.cpuPlayerAI.playerState != AI.PlayerStates.Frozen && powerUpState == PowerUpFX.PowerUpState.Running )
            {
                Singleton<GameManager>.Instance.cpuPlayerAI.playerState=AI.PlayerStates.Frozen;
                Singleton<GameManager>.Instance.cpuPlayerAI.FreezeThePlayer();
            }
            else if ( collider.gameObject.name == "Player User" && Singleton<GameManager>.Instance.playerUserController.playerState != PlayerController.PlayerStates.Frozen && powerUpState == PowerUpFX.PowerUpState.Running )
            {
                Singleton<GameManager>.Instance.playerUserController.playerState = PlayerController.PlayerStates.Frozen;
                Singleton<GameManager>.Instance.playerUserController.FreezeThePlayer();
            }
		}

    }

	private void OnTriggerStay2D(Collider2D collider)
	{
		if (powerUpName != "Crossbar3")
		{
		    if ( collider.gameObject.name == "Player CPU" && Singleton<GameManager>.Instance.cpuPlayerAI.playerState != AI.PlayerStates.Frozen && powerUpState == PowerUpFX.PowerUpState.Running )
		    {
                Singleton<GameManager>.Instance.cpuPlayerAI.playerState=AI.PlayerStates.Frozen;
                Singleton<GameManager>.Instance.cpuPlayerAI.FreezeThePlayer();
            }
            else if ( collider.gameObject.name == "Player User" && Singleton<GameManager>.Instance.playerUserController.playerState != PlayerController.PlayerStates.Frozen && powerUpState == PowerUpFX.PowerUpState.Running )
            {
                Singleton<GameManager>.Instance.playerUserController.playerState = PlayerController.PlayerStates.Frozen;
                Singleton<GameManager>.Instance.playerUserController.FreezeThePlayer();
            }
		}
	}
	
	#endregion

	public void ExecuteTheMultiball()
    {
        // a bit of delay so the power-up sound can synchronize
        if(multiballTimeCounter > timeWhenTheBurstStarts)
        {
            if(launchedBalls < ballsVelocityArray.Length)
            {
                //check if it's not the first ball in the burst, and it's not time yet for a new ball
                if ( launchedBalls > 0 && burstElapsedTime < timeBetweenBalls )
                {
                    // add more time, and wait until the next frame
                    burstElapsedTime += Time.deltaTime;
                }
                else
                {
                    // reset the elapsed time
                    burstElapsedTime = 0;

                    //calculate the direction for the ball
                    var direction = playerPosition == GameManager.SidePositions.Left
                        ? 1 : -1;

                    //initialize and configure the fake ball
                    var fakeball = Instantiate(ball);
                    fakeball.tag = "FakeBall";
                    fakeball.SetActive(true);
                    fakeball.GetComponent<BallController>().theBallIsFake = true;
                    fakeball.GetComponent<BallController>().maxTimeTheFakeBallIsInTheGame = fakeBallsLifetime;

                    //launch the ball
                    fakeball.GetComponent<Rigidbody2D>().velocity = new Vector2(
                        ballsVelocityArray[launchedBalls].x * direction,
                        ballsVelocityArray[launchedBalls].y);

                    // increment the balls counter
                    ++launchedBalls;
                }
            }
            else
            {
                withMultiball = false;
            }
        }
        else
        {
            multiballTimeCounter += Time.deltaTime;
        }

    }
}
