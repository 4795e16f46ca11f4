/*
 * Lets any code ease the last-awakened quit menu's alpha toward a target, a quarter of the way per
 * call; from 0 toward 1, it gives 0.25 and then 0.4375.
 */
using UnityEngine;

#region Quit Menu
public class QuitMenu : MonoBehaviour 
{
	static QuitMenu instance = null;
	CanvasGroup canvasGroup;

	void Awake()
	{
		instance = this;

		canvasGroup = GetComponent<CanvasGroup>();

		if(canvasGroup)
		{
			canvasGroup.alpha = 0;
		}
	}

	public static void SetAlpha(float alpha)
	{
		if(instance && instance.canvasGroup)
		{
			instance.canvasGroup.alpha = 
				Mathf.Lerp(instance.canvasGroup.alpha, alpha, 0.25f);
		}
	}
}
#endregion
