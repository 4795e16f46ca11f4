/*
 * Each time it is enabled, fills a TextMesh and a UI Text on this object with TextTable's entry
 * for textKey; an unknown key or absent table gives an empty string.
 */
using UnityEngine;

public class TextMapping : MonoBehaviour {
	public string textKey;
	
	[ContextMenu("OnEnable")]
	void OnEnable() {
		TextMesh textMesh = GetComponent<TextMesh>();
		if(textMesh != null){
			textMesh.text = TextTable.GetText(textKey);
		}

		UnityEngine.UI.Text UItext = GetComponent<UnityEngine.UI.Text>();

		if(UItext) {
			UItext.text = TextTable.GetText(textKey);
		}
	}
}
