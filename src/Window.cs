/*
 * Holds a UI window built from WindowData. Load places its prefab instance under a canvas,
 * stretches it to fill the canvas, finds its WindowLogic and WindowViewConfigurator, and
 * deactivates it. Show and Hide raise pre-events, then pick an entry or exit animation by
 * direction and reference window. When that animation ends, or none exists, EndPointAnimation
 * raises show or hide events. After a show it starts a loop animation; after a hide it terminates
 * components and deactivates the object. Most notifications go to three parallel event sets,
 * raised in the order window manager, logic, external.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DebugTools;
using UnityEngine;

using Debugger = DebugTools.Debugger;

[Serializable]
public abstract class Window
{
	/// <summary>
	/// Window and Popup are aliases of Foreground and Background, so each pair compares equal.
	/// </summary>
	public enum WindowVisibility
	{
		Foreground = 0,
		Background = 1,
		Window = Foreground,
		Popup = Background
	}

	private WindowAnimator windowAnimator;

	private RectTransform rectTransform;

	public delegate void LogicHandler(Window window, bool forward);

	public delegate void ViewHandler(Window window);

	public delegate void VisibilityHandler(Window window, WindowVisibility visibility);

	public delegate void AnimationHandler(Window window, GUIAnimationContext animation);

	public string PrefabPath { get; private set; }
	
	public WindowId WindowId { get; private set; }
	
	public List<GUIAnimation> Animations { get; private set; }

	public bool ResetAtHide { get; private set; }
	
	public GUIAnimationContext CurrentAnimation { get; private set; }
	
	/// <summary>
	/// The immediate GameObject representing this window.
	/// </summary>
	public GameObject GameObject { get; private set; }
	
	/// <summary>
	/// True from Load until UnLoad, since only those set or clear GameObject.
	/// </summary>
	public bool IsLoaded { get { return GameObject != null; } }
	
	public bool IsActive
	{
		get
		{
			if(IsLoaded == false)
			{
				return false;
			}

			return GameObject.activeSelf;
		}
	}

	/// <summary>
	/// The main logic of this Window.
	/// </summary>
	public WindowLogic WindowLogic { get; private set; }

	/// <summary>
	/// The logic of configuration of the view of this Window.
	/// </summary>
	public WindowViewConfigurator WindowViewConfigurator { get; private set; }

	public WindowVisibility Visibility { get; private set; }

	public event LogicHandler OnPreShowWindowManager;

	public event LogicHandler OnPreHideWindowManager;

	public event LogicHandler OnPreShowLogic;

	public event LogicHandler OnPreHideLogic;

	public event LogicHandler OnPreShowExternal;

	public event LogicHandler OnPreHideExternal;

	public event AnimationHandler OnAnimationStartWindowManager;

	public event AnimationHandler OnAnimationEndWindowManager;

	public event AnimationHandler OnAnimationStartLogic;

	public event AnimationHandler OnAnimationEndLogic;

	public event AnimationHandler OnAnimationStartExternal;

	public event AnimationHandler OnAnimationEndExternal;

	public event ViewHandler OnShowWindowManager;

	public event ViewHandler OnHideWindowManager;

	public event ViewHandler OnShowLogic;

	public event ViewHandler OnHideLogic;

	public event ViewHandler OnShowExternal;

	public event ViewHandler OnHideExternal;

	public event VisibilityHandler OnVisibilityChangedWindowManager;

	public event VisibilityHandler OnVisibilityChangedLogic;

	public event VisibilityHandler OnVisibilityChangedExternal;

	/// <summary>
	/// Only copies data; Load must run before Show, Hide or PostReload, which use GameObject
	/// directly.
	/// </summary>
	protected Window(WindowData windowData)
	{
		WindowId = windowData.windowId;
		PrefabPath = windowData.prefabPath;
		Animations = windowData.animations;
		ResetAtHide = windowData.resetAtHide;

		// None here matters because EndPointAnimation starts a loop only while CurrentAnimation is
		// None.
		CurrentAnimation = GUIAnimationContext.None;
	}
	
	//PUBLIC API
	internal void Load(GameObject windowInstance, GameObject canvas)
	{
		GameObject = windowInstance;
		rectTransform = GameObject.GetComponent<RectTransform>();

		if(rectTransform == null)
		{
			Debugger.LogError("There is no RectTransform in window prefab: " + WindowId, LogColor.white);
		}

		GameObject.name = WindowId.ToString();
		GameObject.transform.SetParent(canvas.transform);
		// New windows go behind their siblings; Show later moves the window last so it draws on
		// top.
		GameObject.transform.SetAsFirstSibling();
		ResetPosition();
		CheckComponents();
		// Loaded windows start inactive until Show activates them.
		GameObject.SetActive(false);
	}
	
	/// <summary>
	/// Clears references only; nothing is destroyed here.
	/// </summary>
	internal virtual void UnLoad()
	{
		WindowLogic = null;
		WindowViewConfigurator = null;
		GameObject = null;
	}

	/// <summary>
	/// Returns an already loaded window to the hidden, reset state that Load leaves it in.
	/// </summary>
	public void PostReload()
	{
		GameObject.SetActive(false); 
		GameObject.transform.SetAsFirstSibling();
		ResetPosition(); 
	}

	//UTIL
	internal virtual List<UnityEngine.Object> GetObjectsToDestroy()
	{
		return new List<UnityEngine.Object>
		{
			WindowLogic,
			WindowViewConfigurator,
			GameObject
		};
	}
	
	
	//CORE
	internal void Show(bool forwardContext, Window referenceWindow, WindowViewConfiguration configuration = null)
	{
		// Components are initialized on every show, matching TerminateComponents on every
		// completed hide.
		InitComponents();
		GameObject.transform.SetAsLastSibling();
		
		if(WindowViewConfigurator != null)
		{
			ReconfigureView(configuration);
		}
		
		// The object is active before pre-show events run, so handlers see it enabled.
		GameObject.SetActive(true);

		if(OnPreShowWindowManager != null)
			OnPreShowWindowManager(this, forwardContext);

		if(OnPreShowLogic != null)
			OnPreShowLogic(this, forwardContext);

		if(OnPreShowExternal != null)
			OnPreShowExternal(this, forwardContext);

		// Going forward always uses Entry; going back prefers EntryReturning when one resolves for
		// this reference window, otherwise Entry.
		if(forwardContext)
		{
			PlayAnimation(GUIAnimationContext.Entry, referenceWindow);
		}
		else if(GetAnimationOfContext(GUIAnimationContext.EntryReturning, referenceWindow) != null)
		{
			PlayAnimation(GUIAnimationContext.EntryReturning, referenceWindow);
		}
		else
		{
			PlayAnimation(GUIAnimationContext.Entry, referenceWindow);
		}
	}

	internal void ReconfigureView(WindowViewConfiguration windowViewConfiguration = null)
	{
		WindowViewConfigurator.StaticConfigure();
		
		if(windowViewConfiguration != null)
		{
			WindowViewConfigurator.SetConfiguration(windowViewConfiguration);
		}
	}
	
	internal void Hide(bool forwardContext, Window referenceWindow)
	{
		if(OnPreHideWindowManager != null)
			OnPreHideWindowManager(this, forwardContext);
		
		if(OnPreHideLogic != null)
			OnPreHideLogic(this, forwardContext);
		
		if(OnPreHideExternal != null)
			OnPreHideExternal(this, forwardContext);
		
		// Same direction rule as Show, with Exit and ExitReturning.
		if(forwardContext)
		{
			PlayAnimation(GUIAnimationContext.Exit, referenceWindow);
		}
		else if(GetAnimationOfContext(GUIAnimationContext.ExitReturning, referenceWindow) != null)
		{
			PlayAnimation(GUIAnimationContext.ExitReturning, referenceWindow);
		}
		else
		{
			PlayAnimation(GUIAnimationContext.Exit, referenceWindow);
		}
	}
	
	internal void SetVisibility(WindowVisibility visibility)
	{
		// Events fire only on an actual change. A new window is Foreground by default, so setting
		// Foreground first raises nothing.
		if(visibility != Visibility)
		{
			Visibility = visibility;

			if(OnVisibilityChangedWindowManager != null)
				OnVisibilityChangedWindowManager(this, visibility);

			if(OnVisibilityChangedLogic != null)
				OnVisibilityChangedLogic(this, visibility);

			if(OnVisibilityChangedExternal != null)
				OnVisibilityChangedExternal(this, visibility);
		}
	}
	
	//INTERNAL
	private void ResetPosition()
	{
		// Anchors 0 to 1 with zero offsets stretch the rect over its parent; scale returns to 1.
		rectTransform.localPosition = Vector3.zero;
		rectTransform.anchorMin = Vector2.zero;
		rectTransform.anchorMax = Vector2.one;
		rectTransform.offsetMax = Vector2.zero;
		rectTransform.offsetMin = Vector2.zero;
		rectTransform.anchoredPosition = Vector2.zero;
		rectTransform.localScale = Vector3.one;
	}
	
	
	/// <summary>
	/// Missing components are only logged; later calls check each one for null.
	/// </summary>
	internal virtual void CheckComponents()
	{
		WindowLogic = GameObject.GetComponent<WindowLogic>();
		WindowViewConfigurator = GameObject.GetComponent<WindowViewConfigurator>();
		
		if(WindowLogic == null)
		{
			Debugger.LogInfo(WindowId + " hasn't a WindowLogic component attached to it.", LogColor.white);
		}
		
		if(WindowViewConfigurator == null)
		{
			Debugger.LogInfo(WindowId + " hasn't a PopupConfigurator component attached to it.", LogColor.white);
		}
	}
	
	internal virtual void InitComponents()
	{
		if(WindowLogic != null)
		{
			WindowLogic.Init(this);
		}
		
		if(WindowViewConfigurator != null)
		{
			WindowViewConfigurator.Init(this);
		}
	}
	
	internal virtual void TerminateComponents()
	{
		if(WindowLogic != null)
		{
			WindowLogic.Terminate(this);
		}
		
		if(WindowViewConfigurator != null)
		{
			WindowViewConfigurator.Terminate(this);
		}
	}
	
	
	//ANIMATION
	private void GetOrCreateWindowAnimator()
	{
		if(GameObject != null)
		{
			// Reuses an existing WindowAnimator and adds one only if the GameObject lacks it.
			windowAnimator = GameObject.GetComponent<WindowAnimator>() ?? GameObject.AddComponent<WindowAnimator>();
		}
	}
	
	/// <summary>
	/// With a reference window, an animation tagged with that window's id beats a generic one
	/// tagged WindowId.None, and the last match in the list wins. Without one, the first animation
	/// of the context is taken. Example: for [Entry/None, Entry/Shop], reference Shop gives
	/// Entry/Shop and reference Map gives Entry/None.
	/// </summary>
	private GUIAnimation GetAnimationOfContext(GUIAnimationContext context, Window referenceWindow)
	{
		GUIAnimation animation = null;
		GUIAnimation genericAnimation = null;
		
		// Only the first entry with this context is checked; if it has no clip, the whole context
		// counts as absent.
		if(HasAnimationOfContext(context))
		{
			if(referenceWindow != null)
			{
				foreach(var a in Animations)
				{
					if(a.animationContext == context && a.windowId == referenceWindow.WindowId)
					{
						animation = a;
					}
					if(a.animationContext == context && a.windowId == WindowId.None)
					{
						genericAnimation = a;
					}
				}
				
				if(animation != null)
				{
					return animation;
				}
				
				if(genericAnimation != null)
				{
					return genericAnimation;
				}
				
				return null;
			}
			else
			{
				return Animations.FirstOrDefault(a => a.animationContext == context);
			}
		}
		
		return null;
	}
	
	private bool HasAnimationOfContext(GUIAnimationContext context)
	{
		foreach(var a in Animations)
		{
			if(a.animationContext == context)
			{
				if(a.animation != null)
				{
					return true;
				}
				
				Debugger.LogWarning(WindowId + " has an context with context " + context + " but doesn't have any animation attached. Ignoring animation context.", LogColor.white);
				return false;
			}
		}
		
		return false;
	}
	
	private void PlayAnimation(GUIAnimationContext context, Window referenceWindow)
	{
		var animation = GetAnimationOfContext(context, referenceWindow);
		
		if(animation != null)
		{
			GetOrCreateWindowAnimator();
			
			// Loop animations do not subscribe, so their end raises no end events and never
			// reaches EndPointAnimation.
			if(context != GUIAnimationContext.Loop)
			{
				windowAnimator.OnAnimationEnd += WindowAnimatorOnAnimationEnd;
			}
			
			// The animator gets the previous context before CurrentAnimation is updated.
			windowAnimator.Play(CurrentAnimation, animation);
			CurrentAnimation = animation.animationContext;
			
			if(OnAnimationStartWindowManager != null) OnAnimationStartWindowManager(this, animation.animationContext);
			if(OnAnimationStartLogic != null) OnAnimationStartLogic(this, animation.animationContext);
			if(OnAnimationStartExternal != null) OnAnimationStartExternal(this, animation.animationContext);
		}
		else if(context == GUIAnimationContext.Entry || context == GUIAnimationContext.Exit || context == GUIAnimationContext.EntryReturning || context == GUIAnimationContext.ExitReturning)
		{
			// Without an animation, entry and exit finish immediately so show or hide events still
			// fire; a missing Loop does nothing.
			EndPointAnimation(context);
		}
	}
	
	private void WindowAnimatorOnAnimationEnd(GUIAnimation animation)
	{
		if(windowAnimator != null)
		{
			// Unsubscribing keeps one end notification per PlayAnimation subscription.
			windowAnimator.OnAnimationEnd -= WindowAnimatorOnAnimationEnd;
		}
		
		if(OnAnimationEndWindowManager != null) OnAnimationEndWindowManager(this, animation.animationContext);
		if(OnAnimationEndLogic != null) OnAnimationEndLogic(this, animation.animationContext);
		if(OnAnimationEndExternal != null) OnAnimationEndExternal(this, animation.animationContext);
		
		// Cleared before EndPointAnimation so the Entry case sees None and starts the loop.
		CurrentAnimation = GUIAnimationContext.None;
		EndPointAnimation(animation.animationContext);
	}
	
	private void EndPointAnimation(GUIAnimationContext context)
	{
		switch(context)
		{
			case GUIAnimationContext.Entry:
			case GUIAnimationContext.EntryReturning:

				if(OnShowWindowManager != null) OnShowWindowManager(this); 
				if(OnShowLogic != null) OnShowLogic(this); 
				if(OnShowExternal != null) OnShowExternal(this); 
				
				// If a show handler has already started another animation, no loop starts.
				if(CurrentAnimation == GUIAnimationContext.None)
				{
					PlayAnimation(GUIAnimationContext.Loop, null);
				}
				
				break;
			case GUIAnimationContext.Exit:
			case GUIAnimationContext.ExitReturning:
			
				// Logic hears the hide before components terminate and the object deactivates;
				// manager and external handlers hear it after.
				if(OnHideLogic != null) OnHideLogic(this);
				
				TerminateComponents();
				GameObject.SetActive(false);
				ResetPosition();
				
				if(OnHideWindowManager != null) OnHideWindowManager(this); 
				if(OnHideExternal != null) OnHideExternal(this); 
				
				break;
				case GUIAnimationContext.Loop:
		
				break;
			default:
				// Any other context, such as None, is rejected.
				throw new ArgumentOutOfRangeException();
		}
	}
}
