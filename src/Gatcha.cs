/*
 * Runs the gatcha window: saving stays blocked while it is shown and is lifted with one save on
 * hide. GatchaItem enables the next button after its opening effect, and GoToNext leads on to the
 * score menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ElmeNex.Core.Utils;
using DG.Tweening;

public class Gatcha : WindowLogic {
	public List<GatchaItem> gatchaItem;
	public AudioClip gatchaFallAudioClip;
	public Button nextButton;

	#region NavigationFunctions
	public void GoToNext() {
		WindowManager.Instance.NavigateTo(WindowId.ScoreMenu, null);
	}
	#endregion

	public void PlayGatchaFallingAudio() {
		if (gatchaFallAudioClip != null) {
			SoundManager.Instance.playSfx(gatchaFallAudioClip);
		}
	}

	public void EnableNextButton() {
		this.nextButton.interactable = true;
	}

	/// <summary>
	/// This flag stays set until WindowPreHide clears it and saves.
	/// </summary>
	protected override void WindowPreShow(Window window, bool forward) {
		Blackboard.Instance.BlockSave = true;
	}

	protected override void WindowPreHide(Window window, bool forward) {
		Blackboard.Instance.BlockSave = false;
		Blackboard.Instance.Save();
	}

	/// <summary>
	/// GetComponentsInChildren without true skips inactive particle objects, so only active ones
	/// change layer.
	/// </summary>
	protected override void WindowOnForeground(Window window) {
		// change particle layer in gatcha
		foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>()) {
			particle.GetComponent<Renderer>().sortingLayerName = "Foreground";
		}
	}

	protected override void WindowOnBackground(Window window) {
		// change particle layer in gatcha
		foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>()) {
			particle.GetComponent<Renderer>().sortingLayerName = "Background";
		}
	}
}
