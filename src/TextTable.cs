using UnityEngine;

/// <summary>
/// Key-to-text lookup through a single static instance set in Awake.
/// </summary>
public class TextTable : MonoBehaviour {
	[System.Serializable]
	public class TextTableData{
		public string key;
		
		[Multiline(1)]
		public string text;
	}
	
	
	public TextTableData[] data;
	
	void Awake () {
		instance = this;
	}
	
	static TextTable instance;
	
	//Static function for get text from contents text table
	public static string GetText(string key) {
		if (instance != null) {
			return instance.getText(key);
		}
		
		// Returns empty before any table has woken, and for unknown keys or keys whose text is
		// empty.
		return string.Empty;
	}

	//Local function for get text from contents text table
	string getText(string key) {
		if (string.IsNullOrEmpty (key)) {
			return string.Empty;
		}
		
		foreach (TextTableData d in data) {
			if (d.key == key && (string.IsNullOrEmpty(d.text) == false)) {
				return d.text;
			}
		}
		
		return string.Empty;
	}
}
