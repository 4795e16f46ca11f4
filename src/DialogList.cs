/*
 * Queues dialog sequences by name and plays their entries one at a time. CreateDialog finds the
 * first DialogData whose name matches, marks its first entry as head and its last as tail, binds
 * each entry to that data and appends it to one shared queue. Update drives only the front entry,
 * which fires its enter events on its first tick and, when its time is above zero, closes once
 * that time has passed. CloseDialog drops the queued entries at the front that belong to the named
 * dialog. Neither API call does anything until Awake has set the static instance.
 */
using UnityEngine;
using System.Collections.Generic;
using SS;

#region Dialog List
public class DialogList : MonoBehaviour 
{
	[System.Serializable]
	public class DialogEntry
	{
		public string textKey;
		public float time;

		/// <summary>
		/// Set by Setup; Enter and Leave read the object, events and text event name from it.
		/// </summary>
		DialogData dialogData = null;

		/// <summary>
		/// isInit makes the next Update call Enter; Leave clears it so the entry can run again.
		/// </summary>
		bool isInit = false;
		bool isClose = false;
		float timer = 0;
		bool isHead = false;
		bool isTail = false;

		public void Setup(DialogData _dialogData)
		{
			dialogData = _dialogData;
		}

		public DialogData GetDialogData()
		{
			return dialogData;
		}

		public void SetupHead()
		{
			isHead = true;
		}

		public void SetupTail()
		{
			isTail = true;
		}

		/// <summary>
		/// The close check reads the timer before this frame's delta is added. With time 2 and 0.5
		/// s frames, the timer is 0, 0.5, 1, 1.5 and then 2 at the fifth call, which sets isClose.
		/// A time of zero or less never closes on its own.
		/// </summary>
		public void Update()
		{
			if(!isInit)
			{
				Enter();
			}

			if(time > 0.0f && timer >= time)
			{
				isClose = true;
			}

			timer += Time.deltaTime;
		}

		public bool IsClose()
		{
			return isClose;
		}

		public void Close()
		{
			isClose = true;
		}

		/// <summary>
		/// Only the head fires openEvent. Every entry reactivates dialogObj and sends its textKey
		/// with true through the dialog's textEvent, or through "Dialog-Text" when that is empty.
		/// </summary>
		public void Enter()
		{
			if(dialogData != null)
			{
				if( isHead )
				{
					dialogData.openEvent.Broadcast(DialogList.instance);
				}

				if(dialogData.dialogObj != null)
				{
					dialogData.dialogObj.SetActive(true);
				}
			}			

			if(dialogData != null && !string.IsNullOrEmpty(dialogData.textEvent))
			{
				EventManager.Broadcast(dialogData.textEvent, DialogList.instance, true, textKey);
			}
			else
			{
				EventManager.Broadcast("Dialog-Text", DialogList.instance, true, textKey);
			}

			isInit = true;
			timer = 0.0f;
		}

		/// <summary>
		/// Resets the run's flags, so the same serialized entry can be queued again by a later
		/// CreateDialog. Head and tail stay, as a second queued run of the sequence shares them.
		/// </summary>
		public void Leave()
		{
			if(dialogData != null)
			{
				// Only the tail fires closeEvent, so a sequence's close event fires once, when its
				// last entry leaves.
				if( isTail )
				{
					dialogData.closeEvent.Broadcast(DialogList.instance);
				}

				if(dialogData.dialogObj != null)
				{
					dialogData.dialogObj.SetActive(false);
				}
			}

			isInit = false;
			isClose = false;
			timer = 0.0f;
		}
	}

	[System.Serializable]
	public class DialogData
	{
		public string name;
		public string textEvent;
		public GameObject dialogObj;
		public EventArray openEvent;
		public EventArray closeEvent;
		public DialogEntry[] seq;
	}

	public DialogData[] dialogs;
	
	static DialogList instance = null;
	/// <summary>
	/// Holds the serialized entries themselves, so queueing one dialog twice puts the same entry
	/// objects in twice.
	/// </summary>
	List<DialogEntry> activeDialog = new List<DialogEntry>();

	// API
	public static int CreateDialog(string dialogName)
	{
		if(instance != null)
		{
			return instance.createDialog(dialogName);
		}

		return -1;
	}

	int createDialog(string dialogName)
	{
		foreach(DialogData data in dialogs)
		{
			if(data.name == dialogName)
			{
				if(data.seq != null)
				{
					if(data.seq.Length > 0)
					{
						if(data.seq[0] != null)
						{
							data.seq[0].SetupHead();
						}

						if(data.seq[data.seq.Length-1] != null)
						{
							data.seq[data.seq.Length-1].SetupTail();
						}
					}

					foreach(DialogEntry element in data.seq)
					{
						element.Setup(data);
						activeDialog.Add(element);
					}
				}
				break;
			}
		}

		return 1;
	}
	
	public static void CloseDialog(string dialogName)
	{
		if(instance != null)
		{
			instance.closeDialog(dialogName);
		}
	}
	
	/// <summary>
	/// Removes only an unbroken run of matching entries at the front. Entries of this dialog that
	/// sit behind another dialog's entries stay queued.
	/// </summary>
	void closeDialog(string dialogName)
	{
		foreach(DialogData data in dialogs)
		{
			if(data.name == dialogName)
			{
				while(activeDialog.Count > 0 && 
				      activeDialog[0] != null &&
				      activeDialog[0].GetDialogData() == data)
				{
					activeDialog[0].Close();
					activeDialog[0].Leave();
					activeDialog.RemoveAt(0);
				}
			}
		}
	}
	// API end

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
	}
	
	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}

	// debug
	static void CloseCurrentDialog()
	{
		if(instance != null)
		{
			instance.closeCurrentDialog();
		}
	}

	[ContextMenu("CloseCurrentDialog")]
	void closeCurrentDialog()
	{
		if(activeDialog.Count > 0)
		{
			activeDialog[0].Close();
		}
	}
	// debug end

	void Update()
	{
		if(activeDialog.Count > 0)
		{
			if(activeDialog[0] == null || activeDialog[0].IsClose())
			{
				if(activeDialog[0] != null)
				{
					activeDialog[0].Leave();
				}
				activeDialog.RemoveAt(0);
			}
		}
		
		if(activeDialog.Count > 0 && activeDialog[0] != null)
		{
			activeDialog[0].Update();
		}
	}
}
#endregion
