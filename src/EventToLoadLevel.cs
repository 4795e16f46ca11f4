/*
 * Loads a scene when an event arrives, optionally behind the loading screen. With the screen on,
 * it fades the screen in over one second and uses Invoke to call LoadLevel after that same second.
 * The coroutine then loads by name or by build index, broadcasts loadFinish and fades the screen
 * back out over one second.
 */
using UnityEngine;
using System.Collections;
using SS;

#region Event to Load Level

public class EventToLoadLevel : EventListener
{
	public bool useLoadingScreen = true;
	public string levelName;
	public bool nextLevel = false;
	public bool additive = false;
	public EventArray loadFinish;

	protected override void OnEvent(string eventID, Object origSrc, 
	                                bool paramBool, string paramString, 
	                                ref object paramRef, params object[] paramExtra)
	{
		base.OnEvent(eventID, origSrc, paramBool, paramString, ref paramRef, paramExtra);

		if(useLoadingScreen)
		{
			OpenLoadingScreen();		
		}
		else
		{
			LoadLevel();
		}		
	}

	void OpenLoadingScreen()
	{
		LoadingScreen.OpenScreen(1.0f);
		Invoke("LoadLevel", 1.0f);
	}

	void CloseLoadingScreen()
	{
		LoadingScreen.CloseScreen(1.0f);
	}

	void LoadLevel()
	{
		// An empty levelName loads by index instead: the current level plus one when nextLevel is
		// set, otherwise the current level, which reloads it.
		if(string.IsNullOrEmpty(levelName))
		{
			if(nextLevel)
			{
				StartCoroutine("LoadLevelIDCoroutine", Application.loadedLevel + 1);
			}
			else
			{
				StartCoroutine("LoadLevelIDCoroutine", Application.loadedLevel);
			}
		}
		else
		{
			StartCoroutine("LoadLevelNameCoroutine", levelName);
		}	
	}

	IEnumerator LoadLevelNameCoroutine(string name)
	{
		if(additive)
		{
			Application.LoadLevelAdditive(name);				 
		}
		else
		{
			Application.LoadLevel(name);			
		}
		
		// Waits one frame after the load call before broadcasting loadFinish.
		yield return null;
		
		loadFinish.Broadcast(this);
		
		if(useLoadingScreen)
		{
			CloseLoadingScreen();		
		}
	}

	IEnumerator LoadLevelIDCoroutine(int id)
	{
		AsyncOperation async = additive ? Application.LoadLevelAdditiveAsync(id) : Application.LoadLevelAsync(id);
		
		// Yields the AsyncOperation until isDone, so loadFinish fires only after the load
		// completes.
		while(!async.isDone)
		{
			yield return async;
		}
		
		loadFinish.Broadcast(this);

		if(useLoadingScreen)
		{
			CloseLoadingScreen();		
		}
	}
}
#endregion
