/*
 * Relays an effect's start and end to UnityEvent listeners; on end, the object is deactivated
 * after the listeners have run.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class EffectController : MonoBehaviour {

	public UnityEvent effectDidStart;
	public UnityEvent effectDidEnd;
	
	public void EffectDidStart()
	{
		this.effectDidStart.Invoke();
	}
	
	public void EffectDidEnd()
	{
		this.effectDidEnd.Invoke();
		this.gameObject.SetActive (false);
	}
}
