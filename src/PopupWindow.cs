/*
 * Turns a Window into a popup by copying its priority, dismiss flag, navigation action, effect
 * path and allowed or forbidden window lists from WindowData at construction. It extends the base
 * lifecycle hooks. CheckComponents finds or adds a PopupWindowView, and InitComponents passes that
 * view the texture stored earlier by SetRenderedEffect, so SetRenderedEffect has to run first for
 * the view to get it. TerminateComponents hands the texture to the view's DestroyRenderedEffect
 * before the base teardown runs. CanBeShownInWindow decides where the popup may show from the two
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PopupWindow: Window
{
	public bool CanBeDismissed { get; private set; }
	public int Priority { get; private set; }
	public List<WindowId> AllowedWindows { get; private set; }
	public List<WindowId> ForbiddenWindows{ get; private set; }
	public NavigationAction NavigationAction { get; private set; }
	public string EffectPath { get; private set; }
	public Texture2D RenderedEffect { get; private set; }
	public PopupWindowView PopupWindowView { get; private set; }

	internal PopupWindow(WindowData windowData) : base(windowData) 
	{
		AllowedWindows = new List<WindowId>();
		ForbiddenWindows = new List<WindowId>();

		Priority = windowData.priority;
		// An empty list in the data keeps the new list made above. A non-empty one is assigned by
		// reference, so changes to it also show in the data.
		if (windowData.allowedWindows.Count != 0)
			AllowedWindows = windowData.allowedWindows;
		if (windowData.forbiddenWindows.Count != 0)
			ForbiddenWindows = windowData.forbiddenWindows;
		NavigationAction = windowData.navigationAction;
		CanBeDismissed = windowData.canBeDismissed;
		EffectPath = windowData.effect;
	}

	internal void SetRenderedEffect(Texture2D renderedEffect)
	{
		RenderedEffect = renderedEffect;
	}

	internal override void UnLoad()
	{
		PopupWindowView = null;
		base.UnLoad();
	}

	internal override List<Object> GetObjectsToDestroy()
	{
		List<Object> l = base.GetObjectsToDestroy();
		// The view goes in at index 0, ahead of every object the base returns.
		l.Insert(0, PopupWindowView);
		return l;
	}

	internal override void CheckComponents()
	{
		base.CheckComponents();
		PopupWindowView = GameObject.GetComponent<PopupWindowView>();
		if (PopupWindowView == null)
		{
			DebugTools.Debugger.LogInfo(WindowId + " hasn't a PopupWindowView component attached to it. Adding one.");
			PopupWindowView = GameObject.AddComponent<PopupWindowView>();
		}
	}

	internal override void InitComponents()
	{
		base.InitComponents();
		if (PopupWindowView != null)
			PopupWindowView.Init(RenderedEffect);
	}

	internal override void TerminateComponents()
	{
		if (PopupWindowView != null)
		{
			PopupWindowView.DestroyRenderedEffect(RenderedEffect);
		}
		base.TerminateComponents();
	}

	internal bool CanBeShownInWindow(WindowId window)
	{
		// Setting both lists counts as invalid, so it logs a warning and refuses every window. For
		// example, allowed {A} gives only A, forbidden {B} gives every window but B, and two empty
		// lists give every window.
		if (AllowedWindows.Count != 0 && ForbiddenWindows.Count != 0)
		{
			DebugTools.Debugger.LogWarning(WindowId + ". A popup can't have allowed windows and forbidden windows at the same time");
			return false;
		}

		if (AllowedWindows.Count != 0)
			return AllowedWindows.Contains(window);

		if (ForbiddenWindows.Count != 0)
			return !ForbiddenWindows.Contains(window);

		return true;
	}
}
