/*
 * Drives a page state machine over Page components registered by their GameObject names. Each new
 * page gets a listener on "Page-" plus its name, and a true event whose remaining name is a
 * PageEnum value switches pages through SetPage. SetPage leaves the current page, enters the next
 * one and resets the page timer. Escape sends the main-menu load event from most pages and moves
 * from the main menu to the QuitGame page. All page state is static.
 */
using UnityEngine;
using System.Collections.Generic;
using SS;

#region Page Control
public class PageControl : MonoBehaviour
{
	static PageControl instance;

	enum PageEnum
	{
		None,

		SplashImage,
		MainMenu,

		ChooseDevice,
		TutorialDevice,
		TutorialQuit,

		LookHere,
		Gameplay,

		PauseMenu,
		TheEnd,
		QuitGame,
	}

	public GameObject blackScreen;

	/// <summary>
	/// Keyed by GameObject name; a later page with a name already present is ignored and gets no
	/// listener.
	/// </summary>
	static Dictionary<string, Page> pageMap = new Dictionary<string, Page>();

	static PageEnum currPageID = PageEnum.None;
	static Page currPage = null;
	static Page nextPage = null;

	static float pageTimer = 0.0f;

	public static void Add(Page page)
	{
		if(page != null)
		{
			if(!pageMap.ContainsKey(page.name))
			{
				pageMap.Add(page.name, page);

				EventManager.AddEventListener("Page-" + page.name, OnEvent);
			}
		}
	}	

	/// <summary>
	/// The QuitGame event quits the application through OnQuitGame; OnDestroy removes that
	/// listener.
	/// </summary>
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(this);
		}

		EventManager.AddEventListener ("QuitGame", OnQuitGame);
	}

	void OnDestroy()
	{
		EventManager.RemoveEventListener("QuitGame", OnQuitGame);
	}

	void Start()
	{
		// GetPage gives null if the SplashImage page has not yet registered in its own Start, and
		// then no page object is activated.
		SetPage(PageEnum.SplashImage);
	}

	void Update()
	{		
		UpdatePage();
	}

	static void UpdatePage()
	{
		switch(currPageID)
		{
		case PageEnum.SplashImage:
			break;		
		case PageEnum.MainMenu:
			break;		
		case PageEnum.ChooseDevice:
			break;	
		case PageEnum.TutorialDevice:
			break;		
		case PageEnum.TutorialQuit:
			break;	
		case PageEnum.LookHere:
			break;
		case PageEnum.Gameplay:
			break;		
		case PageEnum.PauseMenu:
			break;
		case PageEnum.TheEnd:
			break;
		}

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape does nothing on SplashImage and PauseMenu.
			switch(currPageID)
			{
			case PageEnum.SplashImage:
				break;			
			case PageEnum.MainMenu:
				SetPage(PageEnum.QuitGame);
				break;		
			case PageEnum.ChooseDevice:
			case PageEnum.TutorialDevice:
			case PageEnum.TutorialQuit:
			case PageEnum.LookHere:
			case PageEnum.Gameplay:
			case PageEnum.TheEnd:
			case PageEnum.QuitGame:
				EventManager.Broadcast("LoadMainMenu", null, true, null);
				break;
				
			case PageEnum.PauseMenu:
				break;
			}
		}
		
		pageTimer += Time.deltaTime;
	}

	public static void OnQuitGame(string eventID, Object origSrc, 
	                              bool paramBool, string paramString, ref object paramRef, params object[] paramExtra)
	{
		Application.Quit();
	}

	public static void OnEvent(string eventID, Object origSrc, 
	                           bool paramBool, string paramString, ref object paramRef, params object[] paramExtra)
	{
		Debug.Log(string.Format("Receive event [{0}={1}].", eventID, paramBool.ToString()));

		if(paramBool)
		{
			// For example, "Page-MainMenu" gives "MainMenu", which IsDefined accepts and Parse
			// turns into PageEnum.MainMenu. Names outside the enum are ignored, and Replace
			// removes every "Page-" in the ID, not only the prefix.
			string pageName = eventID.Replace("Page-", string.Empty);

			if(System.Enum.IsDefined(typeof(PageEnum), pageName))
			{
				SetPage((PageEnum)System.Enum.Parse(typeof(PageEnum), pageName));
			}
		}
	}

	static void SetPage(PageEnum nextPageID)
	{
		// nextPage must be set before EnterPage activates it, while currPage still holds the old
		// page during LeavePage. Setting the current page again leaves it and re-enters it.
		nextPage = GetPage(nextPageID);

		LeavePage(currPageID);

		EnterPage(nextPageID);

		currPageID = nextPageID;

		currPage = GetPage(currPageID);

		nextPage = null;

		pageTimer = 0.0f;
	}

	/// <summary>
	/// Entering MainMenu resets the inventory; entering LookHere or Gameplay turns auto-fullscreen
	/// on.
	/// </summary>
	static void EnterPage(PageEnum nextPageID)
	{
		Debug.Log(string.Format("Enter {0} page.", nextPageID.ToString()));

		if(nextPage != null)
		{
			nextPage.gameObject.SetActive(true);
			nextPage.OnEnter();
		}

		switch(nextPageID)
		{
		case PageEnum.SplashImage:
			break;
			
		case PageEnum.MainMenu:
			InventorySystem.Reset();
			break;
			
		case PageEnum.ChooseDevice:
			break;
			
		case PageEnum.TutorialDevice:
			break;
			
		case PageEnum.TutorialQuit:
			break;
			
		case PageEnum.LookHere:
		case PageEnum.Gameplay:
			OpenDiveSensor.autoFullscreen = true;
			break;
			
		case PageEnum.PauseMenu:
			break;
			
		case PageEnum.TheEnd:
			break;
		}
	}

	/// <summary>
	/// Called with the ID of the page being left, so leaving LookHere or Gameplay turns
	/// auto-fullscreen off. Leave runs before Enter, so going from LookHere to Gameplay ends with
	/// it on.
	/// </summary>
	static void LeavePage(PageEnum nextPageID)
	{
		Debug.Log(string.Format("Leave {0} page.", currPageID.ToString()));

		if(currPage != null)
		{
			currPage.OnLeave();
			currPage.gameObject.SetActive(false);
		}

		switch(nextPageID)
		{
		case PageEnum.SplashImage:
			break;			
		case PageEnum.MainMenu:
			break;			
		case PageEnum.ChooseDevice:
			break;	
		case PageEnum.TutorialDevice:
			break;			
		case PageEnum.TutorialQuit:
			break;
		case PageEnum.LookHere:
		case PageEnum.Gameplay:
			OpenDiveSensor.autoFullscreen = false;
			break;			
		case PageEnum.PauseMenu:
			break;	
		case PageEnum.TheEnd:
			break;
		}
	}

	static Page GetPage(string pageName)
	{
		if(pageMap.ContainsKey(pageName))
		{
			return pageMap[pageName];
		}
		
		return null;
	}

	/// <summary>
	/// A Page's GameObject must carry the exact enum value name to be found.
	/// </summary>
	static Page GetPage(PageEnum pageEnum)
	{
		return GetPage(pageEnum.ToString());
	}
}
#endregion
