/*
 * Places a ParticleSystem at a start transform, optionally pushes it toward an end transform with
 * a constant force, plays it and runs timed coroutines for the end event, custom event, sound and
 * self-destruction. The coroutines are created in SetAndPlay and kept in fields so later stopping
 * calls can target them. Any window pre-hide destroys the object early.
 */
using System.Collections;

using ElmeNex.Core.Utils;

using UnityEngine;

public class ParticleController : MonoBehaviour {
	[SerializeField]
	float forceMultiplicator = 1f;

	[SerializeField]
	float customEventTime;
	[SerializeField]
	AudioClip sound;
	[SerializeField]
	float delayToPlaySound;

	ParticleSystem ps;

	IEnumerator autodestroy;
	IEnumerator onParticleEnd;
	IEnumerator onParticleCustomEventReached;
	IEnumerator playSound;
	WindowId spawnWindow;

	public float ParticleDuration {
		get {
			float value = 0;

			if (ps != null) {
				value = ps.duration;
			}

			return value;
		}
	}

	/// <summary>
	/// Must be called before the coroutines exist; until then the enumerator fields stay null.
	/// </summary>
	public void SetAndPlay(Transform startPoint, Transform endPoint) {
		this.ps = GetComponent<ParticleSystem>();

		if (ps == null) {
			DebugTools.Debugger.LogError("There is no particle system to work with.");
			return;
		}

		// The subscribed handler ignores which window is hiding, so any window's pre-hide destroys
		// this effect.
		if (WindowManager.Instance != null) WindowManager.Instance.OnWindowPreHide += InstanceOnWindowPreHide;

		transform.position = startPoint.TransformPoint(Vector3.zero);

		if (startPoint != endPoint) {
			Vector3 targetPos = endPoint.TransformPoint(Vector3.zero);
			// World-space offset from start to end, scaled by forceMultiplicator. Only x and y
			// feed the force; for example (3,-4) with multiplier 1 gives forces 3 and -4.
			Vector3 direction = targetPos - startPoint.TransformPoint(Vector3.zero);
			ParticleSystem.ForceOverLifetimeModule fmod = ps.forceOverLifetime;

			fmod.enabled = true;
			fmod.x = new ParticleSystem.MinMaxCurve(direction.x * forceMultiplicator);
			fmod.y = new ParticleSystem.MinMaxCurve(direction.y * forceMultiplicator);
		}

		ps.Play();

		this.autodestroy = Autodestroy();
		this.onParticleEnd = OnParticleEnd();
		this.onParticleCustomEventReached = OnParticleCustomEvent();
		this.playSound = PlaySound();

		// A looping system skips the end event and automatic destruction.
		if (!ps.loop) {
			StartCoroutine(autodestroy);
			StartCoroutine(onParticleEnd);
		}

		StartCoroutine(onParticleCustomEventReached);
		StartCoroutine(playSound);
	}

	void InstanceOnOnWindowPreHide(Window window, bool forward) {
		if (window.WindowId == spawnWindow) {
			StopCoroutine(autodestroy);
			StopCoroutine(onParticleEnd);
			StopCoroutine(onParticleCustomEventReached);
			StopCoroutine(playSound);
			Destroy(this.gameObject);
		}
	}

	void InstanceOnWindowPreHide(Window window, bool forward) {
		StopCoroutine(autodestroy);
		StopCoroutine(onParticleEnd);
		StopCoroutine(onParticleCustomEventReached);
		StopCoroutine(playSound);
		Destroy(this.gameObject);
	}

	void OnDisable() {
		// Only the destruction timer is stopped here; the remaining coroutines end anyway once the
		// object is destroyed.
		if (autodestroy != null) StopCoroutine(autodestroy);

		if (WindowManager.IsInstanceValid) {
			WindowManager.Instance.OnWindowPreHide -= InstanceOnOnWindowPreHide;
			WindowManager.Instance.OnWindowPreHide -= InstanceOnWindowPreHide;
		}
	}

	void OnDestroy() {
		StopCoroutine(onParticleEnd);
		StopCoroutine(autodestroy);
		StopCoroutine(onParticleCustomEventReached);
		StopCoroutine(playSound);
	}

	IEnumerator OnParticleEnd() {
		yield return new WaitForSeconds(ps.duration);
		if (OnParticleWillEnd != null) OnParticleWillEnd();
	}

	IEnumerator OnParticleCustomEvent() {
		// A customEventTime of 0 fires the event on the first coroutine step.
		yield return new WaitForSeconds(ps.duration * customEventTime);
		if (OnParticleCustomEventReached != null) OnParticleCustomEventReached();
	}

	IEnumerator Autodestroy() {
		// Raises the disappearance event before destroying, so listeners still see a live object.
		yield return new WaitForSeconds(ps.duration * 2);
		if (OnParticleWillDissappear != null) OnParticleWillDissappear();
		Destroy(gameObject);
	}

	IEnumerator PlaySound() {
		yield return new WaitForSeconds(delayToPlaySound);
		if (sound != null) SoundManager.Instance.playSfx(sound);
	}

	#region Events

	public delegate void ParticleWillDissappear();
	public event ParticleWillDissappear OnParticleWillDissappear;

	public delegate void ParticleWillEnd();
	public event ParticleWillEnd OnParticleWillEnd;

	public delegate void ParticleCustomEvent();
	public event ParticleCustomEvent OnParticleCustomEventReached;

	#endregion
}
