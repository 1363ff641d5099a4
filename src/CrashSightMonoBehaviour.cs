/*
 * Provides a lazily created, hidden MonoBehaviour that survives scene loads and turns Unity's
 * pause, focus and quit callbacks into OnPause, OnResume and OnQuit events. Pause and focus loss
 * both go through SetPaused, which uses isActive so that an event fires only when the state
 * changes. Each event is stored in a private delegate updated by a compare-and-swap loop, so
 * handlers can be added or removed from any thread.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("")]
public class CrashSightMonoBehaviour : MonoBehaviour 
{
	private static CrashSightMonoBehaviour s_instance;
    public static CrashSightMonoBehaviour Instance
	{
		get
		{
			// Unity's overloaded null check also treats a destroyed component as null, so after
			// OnApplicationQuit destroys the object a later access builds a new one.
			if (s_instance == null)
			{
			     GameObject go = new GameObject("CrashSightMonoBehaviour");
			     // HideAndDontSave keeps the object out of the hierarchy and out of saved scenes,
			     // and DontDestroyOnLoad keeps it across scene loads.
			     go.hideFlags = HideFlags.HideAndDontSave;
			     DontDestroyOnLoad(go);
			     s_instance = go.AddComponent<CrashSightMonoBehaviour>();
			}
			
			return s_instance;
		}
	}

    internal bool isActive = true;

	public void SetPaused(bool paused)
    {
        // Example: losing focus and then pausing calls SetPaused(true) twice, but only the first
        // call fires onPause, and the next SetPaused(false) fires onResume once.
        if (paused && isActive) 
        {
            isActive = false;
            if (null != onPause)
            {
                onPause();
            }
        }
        else if(!paused && !isActive)
		{
			isActive = true;
            if (null != onResume)
            {
                onResume();
            }
		}
    }
	
	internal void OnApplicationPause (bool pauseStatus) 
	{
        SetPaused (pauseStatus);
	}
	
	internal void OnApplicationFocus (bool hasFocus) 
	{
        // Focus loss counts as a pause, so when both callbacks arrive the isActive check drops the
        // duplicate.
        SetPaused (!hasFocus);
	}
	
	private void OnApplicationQuit()
	{
		if (null != onQuit)
		{
			onQuit();
		}
		
		Destroy(this.gameObject);
	}

  	private void Awake()
    {
      DontDestroyOnLoad(this.gameObject);
    }

	private System.Action onResume = null;
	public event System.Action OnResume
	{
		add
		{
			System.Action newEventHandler;
			System.Action systemEvent = this.onResume;
			// Combines the handler into the delegate read earlier and publishes the result only if
			// no other thread has changed the field since; otherwise it retries with the newer
			// value.
			do
			{
				newEventHandler = systemEvent;
				System.Action value2 = (System.Action) System.Delegate.Combine(newEventHandler, value);
				systemEvent = System.Threading.Interlocked.CompareExchange<System.Action>(ref this.onResume, value2, newEventHandler);
			} while (systemEvent != newEventHandler);
		}

		remove
		{
			System.Action newEventHandler;
			System.Action systemEvent = this.onResume;
			do
			{
				newEventHandler = systemEvent;
				// Delegate.Remove drops the last matching handler, and removing a handler that was
				// never added leaves the list unchanged.
				System.Action value2 = (System.Action) System.Delegate.Remove(newEventHandler, value);
				systemEvent = System.Threading.Interlocked.CompareExchange<System.Action>(ref this.onResume, value2, newEventHandler);
			} while (systemEvent != newEventHandler);
		}
	}

	private System.Action onPause = null;
	public event System.Action OnPause
	{
		add
		{
			System.Action newEventHandler;
			System.Action systemEvent = this.onPause;
			do
			{
				newEventHandler = systemEvent;
				System.Action value2 = (System.Action) System.Delegate.Combine(newEventHandler, value);
				systemEvent = System.Threading.Interlocked.CompareExchange<System.Action>(ref this.onPause, value2, newEventHandler);
			} while (systemEvent != newEventHandler);
		}

		remove
		{
			System.Action newEventHandler;
			System.Action systemEvent = this.onPause;
			do
			{
				newEventHandler = systemEvent;
				System.Action value2 = (System.Action) System.Delegate.Remove(newEventHandler, value);
				systemEvent = System.Threading.Interlocked.CompareExchange<System.Action>(ref this.onPause, value2, newEventHandler);
			} while (systemEvent != newEventHandler);
		}
	}

    private System.Action onQuit = null;
    public event System.Action OnQuit
    {
        add
        {
            System.Action newEventHandler;
			System.Action systemEvent = this.onQuit;
            do
            {
                newEventHandler = systemEvent;
                System.Action value2 = (System.Action)System.Delegate.Combine(newEventHandler, value);
                systemEvent = System.Threading.Interlocked.CompareExchange<System.Action>(ref this.onQuit, value2, newEventHandler);
            } while (systemEvent != newEventHandler);
        }

        remove
        {
            System.Action newEventHandler;
			System.Action systemEvent = this.onQuit;
            do
            {
              newEventHandler = systemEvent;
                System.Action value2 = (System.Action)System.Delegate.Remove(newEventHandler, value);
                systemEvent = System.Threading.Interlocked.CompareExchange<System.Action>(ref this.onQuit, value2, newEventHandler);
            } while (systemEvent != newEventHandler);
        }
    }
}
