/*
 * Fades a CanvasGroup in and out as a single loading screen. Awake keeps only the first instance,
 * adding a CanvasGroup if absent and starting it invisible. The static calls forward to that
 * instance and do nothing when there is none.
 */
using UnityEngine;
using System.Collections;

#region Loading Screen

public class LoadingScreen : MonoBehaviour
{
	public static LoadingScreen instance;

	CanvasGroup canvasGroup;

	void Awake()
	{
		if(instance == null)
		{
			instance = this;

			canvasGroup = GetComponent<CanvasGroup>();
			
			if(!canvasGroup)
			{
				canvasGroup = gameObject.AddComponent<CanvasGroup>();
			}

			canvasGroup.alpha = 0.0f;
		}
		else
		{
			Destroy(this);
		}
	}

	public static void OpenScreen(float duration)
	{
		if(instance)
		{
			instance.Open(duration);
		}
	}

	public static void CloseScreen(float duration)
	{
		if(instance)
		{
			instance.Close(duration);
		}
	}

	[ContextMenu("Open")]
	public void Open()
	{
		StartCoroutine(Transition(0.0f, 1.0f, 2.0f));
	}

	public void Open(float duration)
	{
		StartCoroutine(Transition(0.0f, 1.0f, duration));
	}

	[ContextMenu("Close")]
	public void Close()
	{
		StartCoroutine(Transition(1.0f, 0.0f, 2.0f));
	}

	public void Close(float duration)
	{
		StartCoroutine(Transition(1.0f, 0.0f, duration));
	}

	/// <summary>
	/// Lerps alpha from src to target by the Time.time elapsed over duration; with duration 1, half
	/// a second in gives the halfway alpha. The loop body runs at least once, so a duration of zero
	/// or less sets target immediately.
	/// </summary>
	IEnumerator Transition(float src, float target, float duration = 2.0f)
	{
		float startTime = Time.time;
		float time = 0.0f;
		float factor = 0.0f;
		
		do
		{
			time = Time.time - startTime;
			
			factor = duration > 0 ? Mathf.Clamp01(time/duration) : 1;
		
			canvasGroup.alpha = Mathf.Lerp(src, target, factor);
			
			yield return null;
		}
		while(factor < 1);		
	}
}
#endregion
