/*
 * Opens m_url on any event, or m_appURL instead when the Android app matching the link is
 * installed.
 */
using UnityEngine;
using SS;

#region Event to Open URL
public class EventToOpenURL : EventListener 
{
	public string m_url;
	public string m_appURL;

	protected override void OnEvent(string eventID, Object origSrc, 
	                                bool paramBool, string paramString, 
	                                ref object paramRef, params object[] paramExtra)
	{
		OnEvent();

		OpenURL(m_url, m_appURL);
	}

	/// <summary>
	/// Reads the installed packages through the Android package manager and compares each package
	/// name exactly. An empty name skips the query and returns false.
	/// </summary>
	bool checkPackageAppIsPresent(string package)
	{
		bool isPresent = false;
		
		if(!string.IsNullOrEmpty(package))
		{
			AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
			
			AndroidJavaObject List = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
			int size = List.Call<int>("size");
			
			for(int i = 0; i < size; i++)
			{
				AndroidJavaObject PackageInfo = List.Call<AndroidJavaObject>("get", i);
				string PackageName = PackageInfo.Get<string>("packageName");
				if(PackageName.CompareTo(package) == 0)
				{
					return true;
				}
			}
		}
		
		return isPresent;
	}

	void OpenURL(string url, string appURL)
	{
		if(string.IsNullOrEmpty(url))
		{
			return;
		}

		// Without an app URL, both branches open the same address.
		if(string.IsNullOrEmpty(appURL))
		{
			appURL = url;
		}

		string urlPkgName = string.Empty;

		// Only facebook.com/ and twitter.com/ links map to a package name. Any other URL leaves
		// the name empty, so the web URL opens.
		if(url.Contains("facebook.com/"))
		{
			urlPkgName = "com.facebook.katana";
		}
		else if(url.Contains("twitter.com/"))
		{
			urlPkgName = "com.twitter.android";
		}

		if(checkPackageAppIsPresent(urlPkgName))
		{
			Application.OpenURL(appURL);
		}
		else
		{
			Application.OpenURL(url);
		}
	}
	
	void OpenURL(string url)
	{
	}
}
#endregion
