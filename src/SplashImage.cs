/*
 * Shows a sequence of logo textures one after another on the GUITexture, fading each in and out,
 * then broadcasts finishEvent. Start queues the first logo. Update applies a queued logo, sizes it
 * and starts the fade coroutine, which advances currID and queues the next logo when it ends.
 * Finish runs when there are no logos, no GUITexture, or currID has passed the last logo.
 */
using UnityEngine;
using System.Collections;
using SS;

public class SplashImage : MonoBehaviour {

	//支持连续播放多张图片
	public Texture[] logos;
	public EventArray finishEvent;
	int currID;
	Texture nextLogo;
	// Use this for initialization
	void Start () {
		if (logos == null || logos.Length <= 0) {
			Finish();
		}
		else {
			currID = 0;
			nextLogo = logos[currID];
		}
	}
	
	// Update is called once per frame
	void Update () {
		//如果是第一次，或者播放下一张，初始化该图片
		if (nextLogo != null && GetComponent<GUITexture>() != null && nextLogo != null) {
			GetComponent<GUITexture>().texture = nextLogo;
			//保持比例并保证能在全屏中展示
			float whRatio = (float)nextLogo.height / nextLogo.width;
			// Height is set to half the screen and width follows the aspect ratio; if that is too
			// wide, width becomes half the screen width instead. For example, a 200x100 logo on an
			// 800x600 screen gives h 300 and w 600, which fits.
			float h = Screen.height * 0.5f;
			float w = h / whRatio;
			if (w > Screen.width) {
				w = Screen.width * 0.5f;
				h = w * whRatio;
			}
			// Negative half offsets center the image on the GUITexture's position.
			Rect r = new Rect(w * -0.5f, h * -0.5f, w, h);
			GetComponent<GUITexture>().pixelInset = r;
			GetComponent<GUITexture>().color = new Color(GetComponent<GUITexture>().color.r, GetComponent<GUITexture>().color.g, GetComponent<GUITexture>().color.b, 0);
			// Clearing nextLogo stops Update from restarting the fade every frame until the
			// coroutine queues the next logo.
			nextLogo = null;
			// The 1-second argument sets both the fade-in and fade-out rates, with a 0.2-second
			// hold at full opacity between them.
			StartCoroutine("FadeInOut", 1f);
		}
		if (GetComponent<GUITexture>() == null || logos == null || currID >= logos.Length) {
			Finish();
		}
	}

	void Finish() {
		enabled = false;
		finishEvent.Broadcast(this);
	}

	IEnumerator FadeInOut(float fadeInTime = 0.1f) {
		
		if (GetComponent<GUITexture>() != null) {
			GetComponent<GUITexture>().color = new Color(GetComponent<GUITexture>().color.r, GetComponent<GUITexture>().color.g, GetComponent<GUITexture>().color.b, 0);
			while (GetComponent<GUITexture>().color.a < 1) {
				yield return null;
				GetComponent<GUITexture>().color = new Color(GetComponent<GUITexture>().color.r, GetComponent<GUITexture>().color.g, GetComponent<GUITexture>().color.b, GetComponent<GUITexture>().color.a + (Time.deltaTime / fadeInTime));
			}
			GetComponent<GUITexture>().color = new Color(GetComponent<GUITexture>().color.r, GetComponent<GUITexture>().color.g, GetComponent<GUITexture>().color.b, 1f);
			yield return new WaitForSeconds(0.2f);
			while (GetComponent<GUITexture>().color.a >= 0) {
				yield return null;
				GetComponent<GUITexture>().color = new Color(GetComponent<GUITexture>().color.r, GetComponent<GUITexture>().color.g, GetComponent<GUITexture>().color.b, GetComponent<GUITexture>().color.a - (Time.deltaTime / fadeInTime));
			}
			GetComponent<GUITexture>().color = new Color(GetComponent<GUITexture>().color.r, GetComponent<GUITexture>().color.g, GetComponent<GUITexture>().color.b, 0);
		}
		currID ++;
		if (currID < logos.Length) nextLogo = logos[currID];
	}
}
