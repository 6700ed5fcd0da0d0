/*
 * Drives a menu-screen ball that moves freely under physics and draws a drop shadow beneath it
 * each frame. Init caches the transform, rigidbody and the shadow's starting scale, then puts the
 * ball at a fixed start point with its motion cleared. Update draws the shadow only while started
 * is set, and Deactivate clears that flag and hides the ball and shadow. Hitting a foot plays a
 * kick sound, and a named side-wall trigger throws the ball back up and inward.
 */
using DG.Tweening;
using ElmeNex.Core.Utils;
using UnityEngine;

public class BallControllerMenu : MonoBehaviour
{
	public SpriteRenderer shadow;

	RaycastHit2D hit;
	
	Transform	myTransform;
	Rigidbody2D ballRigidbody;
	SpriteRenderer ballSprite;

	bool started = false;

	Vector3 shadowOriginalScale;
	/// <summary>
	/// Set on the first Init, so later Init calls keep that first scale rather than one the shadow
	/// has already shrunk to.
	/// </summary>
	bool shadowScaleCached = false;

	readonly Vector3 originalPosition = new Vector3(-20, 10, 0);

	public void Init()
	{
		// Must run before ResetBall, which reads the cached transform and rigidbody.
		CacheBallStuff();
		ResetBall();
		started = true;
	}	

	public void Deactivate()
	{
		started = false;
		Disable();
	}

	void Update()
	{
		if (started)
		{
			DrawBallShadow();
		}
	}

	void CacheBallStuff()
	{
		myTransform = gameObject.transform;
		ballRigidbody = gameObject.GetComponent<Rigidbody2D>();

		if (!shadowScaleCached)
		{
			shadowOriginalScale = shadow.transform.localScale;
			shadowScaleCached = true;
		}

		shadow.gameObject.SetActive(true);
	}

	void DrawBallShadow()
	{
		// Casts 20 units straight down and only hits colliders on layer 8, to find the ground
		// under the ball.
		hit = Physics2D.Raycast(new Vector2(myTransform.position.x, myTransform.position.y), -Vector2.up, 20, 1 << 8);

		Debug.DrawRay(new Vector2(myTransform.position.x, myTransform.position.y), -Vector2.up * 20);

		float distance = gameObject.transform.position.y - hit.point.y;

		// Above 0.6 units the shadow shrinks each frame by distance * 0.025 per axis (distance 4
		// gives 0.1) until its x scale is 0.5 or less; nearer than that it grows by the same rule,
		// back up to the cached x.
		if (distance > 0.6f)
		{
			if (shadow.transform.localScale.x > 0.5)
			{
				shadow.transform.localScale = new Vector3(shadow.transform.localScale.x - (distance - distance / 2) * 0.05f, shadow.transform.localScale.y - (distance - distance / 2) * 0.05f, shadow.transform.localScale.z - (distance - distance / 2) * 0.05f);
			}
		}
		else if(distance > 0)
		{
			if (shadow.transform.localScale.x < shadowOriginalScale.x)
			{
				shadow.transform.localScale = new Vector3(shadow.transform.localScale.x + (distance - distance / 2) * 0.05f, shadow.transform.localScale.y + (distance - distance / 2) * 0.05f, shadow.transform.localScale.z + (distance - distance / 2) * 0.05f);
			}
		}
		shadow.transform.position = new Vector3(gameObject.transform.position.x, hit.point.y, gameObject.transform.position.z);
	}

	void ResetBall()
	{
		myTransform.localPosition 			= originalPosition;
		ballRigidbody.isKinematic 			= false;
		ballRigidbody.freezeRotation 		= false;
		ballRigidbody.angularDrag 			= 0;
		ballRigidbody.angularVelocity 		= 0;
		ballRigidbody.velocity 				= Vector2.zero;
	}			

	void Disable()
	{
        myTransform.localPosition = originalPosition;
        ballRigidbody.isKinematic = false;
        ballRigidbody.freezeRotation = false;
        ballRigidbody.angularDrag = 0;
        ballRigidbody.angularVelocity = 0;
        ballRigidbody.velocity = Vector2.zero;
        gameObject.SetActive(false);
		shadow.gameObject.SetActive(false);
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		switch (collision.gameObject.name) 
		{
	        case "Player_Standar_Foot_Right":
				Singleton<SoundManager>.Instance.playSfx("FX_KickBall");
	            break;
	        default:
	            break;
	    }
	}

	void OnTriggerEnter2D(Collider2D collider) 
	{
		switch (collider.gameObject.name)
		{
			case "Right Ball Wall":
				// Enter and Stay both set this velocity, so a ball still inside the wall trigger
				// is sent back inward on every physics step.
				ballRigidbody.velocity = new Vector2(-15, 25);
				break;
			case "Left Ball Wall":
				ballRigidbody.velocity = new Vector2(15, 25);
				break;
		}
	}

	void OnTriggerStay2D(Collider2D collider)
	{
		switch (collider.gameObject.name)
		{
			case "Right Ball Wall":
				ballRigidbody.velocity = new Vector2(-15, 25);
				break;
			case "Left Ball Wall":
				ballRigidbody.velocity = new Vector2(15, 25);
				break;
		}
	}
}
