/*
 * Places a ParticleSystem on this object at a start point, optionally gives it a constant force
 * toward an end point, plays it and schedules timed coroutines. SetAndPlay creates and starts all
 * four coroutines together and keeps them in fields, so the window handlers, OnDisable and
 * OnDestroy can stop them later. A non-looping system raises its end event after one duration and
 * destroys itself after two. Every system raises the custom event at a fraction of its duration
 * and plays the sound after a fixed delay. A window pre-hide callback can cut this short by
 * destroying the object.
 */
using System.Collections;

using ElmeNex.Core.Utils;

using UnityEngine;

public class ParticleUIController : MonoBehaviour {
	[SerializeField]
	float forceMultiplicator = 1f;

	[SerializeField]
	float customEventTime;
	[SerializeField]
	AudioClip sound;
	[SerializeField]
	float delayToPlaySound;

	ParticleSystem ps;

	/// <summary>
	/// Kept as fields because StopCoroutine needs the same enumerator instance that StartCoroutine
	/// received.
	/// </summary>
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
	/// The pre-hide handler subscribed here destroys the effect only when the hiding window's id
	/// equals spawnWindow.
	/// </summary>
	public void SetAndPlay(RectTransform startPoint, RectTransform endPoint, WindowId spawnWindow) {
		this.ps = GetComponent<ParticleSystem>();

		if (ps == null) {
			DebugTools.Debugger.LogError("There is no particle system to work with.");
			return;
		}

		this.spawnWindow = spawnWindow;

		if (WindowManager.Instance != null) WindowManager.Instance.OnWindowPreHide += InstanceOnOnWindowPreHide;

		// TransformPoint(Vector3.zero) gives the world position of the transform's pivot.
		transform.position = startPoint.TransformPoint(Vector3.zero);

		// Compares object references; when start and end are the same object, the force module
		// keeps whatever the prefab configured.
		if (startPoint != endPoint) {
			Vector3 targetPos = endPoint.TransformPoint(Vector3.zero);
			// Only x and y are applied. Example: start (0,0), target (3,-4) and multiplier 2 give
			// constant forces of 6 and -8.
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

		// Looping systems get neither the end event nor self-destruction, so they last until a
		// window pre-hide or outside code removes them.
		if (!ps.loop) {
			StartCoroutine(autodestroy);
			StartCoroutine(onParticleEnd);
		}

		StartCoroutine(onParticleCustomEventReached);
		StartCoroutine(playSound);
	}

	public void SetAndPlay(Transform startPoint, Transform endPoint) {
		this.ps = GetComponent<ParticleSystem>();

		if (ps == null) {
			DebugTools.Debugger.LogError("There is no particle system to work with.");
			return;
		}

		// This overload sets no spawnWindow, and the handler it subscribes destroys the effect on
		// any window's pre-hide.
		if (WindowManager.Instance != null) WindowManager.Instance.OnWindowPreHide += InstanceOnWindowPreHide;

		transform.position = startPoint.TransformPoint(Vector3.zero);

		if (startPoint != endPoint) {
			Vector3 targetPos = endPoint.TransformPoint(Vector3.zero);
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
		// Removing a handler that was never added leaves a C# event unchanged, so both can be
		// removed whichever overload ran.
		if (autodestroy != null) StopCoroutine(autodestroy);

		if (WindowManager.IsInstanceValid) {
			WindowManager.Instance.OnWindowPreHide -= InstanceOnOnWindowPreHide;
			WindowManager.Instance.OnWindowPreHide -= InstanceOnWindowPreHide;
		}
	}

	void OnDestroy() {
		if (onParticleEnd != null) StopCoroutine(onParticleEnd);
		if (autodestroy != null) StopCoroutine(autodestroy);
		if (onParticleCustomEventReached != null) StopCoroutine(onParticleCustomEventReached);
		if (playSound != null) StopCoroutine(playSound);
	}

	IEnumerator OnParticleEnd() {
		yield return new WaitForSeconds(ps.duration);
		if (OnParticleWillEnd != null) OnParticleWillEnd();
	}

	IEnumerator OnParticleCustomEvent() {
		yield return new WaitForSeconds(ps.duration * customEventTime);
		if (OnParticleCustomEventReached != null) OnParticleCustomEventReached();
	}

	IEnumerator Autodestroy() {
		// Waits twice the duration so particles emitted near the end can finish their lifetime; a
		// 2 s system disappears after 4 s.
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
