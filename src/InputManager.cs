/*
 * Gates GUI button actions behind a set of lock contexts. While any context is held, clicks are
 * dropped, and once the set is empty input is accepted again. Awake subscribes to WindowManager,
 * so window animations add and remove the WindowManagerAnimating lock on their own. Every add or
 * remove recomputes State and raises OnStateChanged, even when the state did not change.
 */
using System;
using System.Collections.Generic;
using ElmeNex.Core.Utils;
using DebugTools;

public class InputManager : PersistentSingleton<InputManager>
{
	public enum InputManagerState
	{
		WaitingForInput,
		InputLocked
	}

	public delegate void InputManagerStateHandler(InputManagerState state);

	public event InputManagerStateHandler OnStateChanged;

	private InputManagerState _state;

	/// <summary>
	/// The setter raises OnStateChanged on every assignment, including one that sets the same value
	/// again.
	/// </summary>
	public InputManagerState State
	{
		get
		{
			return _state;
		}
		private set
		{
			_state = value;
			if (OnStateChanged != null)
			{
				OnStateChanged(State);
			}
		}
	}
	/// <summary>
	/// Holds each context at most once, because AddLockContext skips duplicates. A single
	/// RemoveLockContext therefore releases a context no matter how many times it was added.
	/// </summary>
	public List<InputManagerLockContext> LockedContexts { get; private set; }

	private void Awake()
	{
		LockedContexts = new List<InputManagerLockContext>();
		Singleton<WindowManager>.Instance.OnStateChanged += WindowManagerStateChanged;
	}

	private void WindowManagerStateChanged(bool isReady)
	{
		if (isReady)
		{
			RemoveLockContext(InputManagerLockContext.WindowManagerAnimating);
		}
		else
		{
			AddLockContext(InputManagerLockContext.WindowManagerAnimating);
		}
	}

	public void RegisterInput(GUIInput input)
	{
		switch (State)
		{
			case InputManagerState.WaitingForInput:
				Debugger.LogVerbose("Executing input action for: " + input.name);
				if(input.clickAudio != null)
				{
					Singleton<SoundManager>.Instance.playSfx(input.clickAudio);
				}
				input.Action();
				break;
			case InputManagerState.InputLocked:
				Debugger.LogInfo("Input locked");
				break;
			default:
				// Reached only if State holds a value outside the two enum members.
				throw new ArgumentOutOfRangeException();
		}
	}

	public void AddLockContext(InputManagerLockContext context)
	{
		if (!LockedContexts.Contains(context))
		{
			Debugger.LogDebug("Lock context added: " + context);
			LockedContexts.Add(context);
		}
		else
		{
			Debugger.LogDebug("Lock context: " + context + " was already active.");
		}
		CheckContext();
	}

	public void RemoveLockContext(InputManagerLockContext context)
	{
		if (LockedContexts.Contains(context))
		{
			Debugger.LogDebug("Lock context removed: " + context);
			LockedContexts.Remove(context);
		}
		else
		{
			Debugger.LogInfo("Lock context: " + context + " wasn't active.");
		}
		CheckContext();
	}

	private void CheckContext()
	{
		if (LockedContexts.Count == 0)
		{
			State = InputManagerState.WaitingForInput;
			Debugger.LogDebug("Waiting for input");
		}
		else
		{
			State = InputManagerState.InputLocked;
			Debugger.LogDebug("Locked");
		}
	}
}
