/*
 * Shares the game from mobile platforms through NativeShare. GAME sends localized text only, while
 * ITEM captures the screen cropped to 16:9, saves it as a PNG through SaveService and attaches it.
 * Other share types are logged as errors and do nothing.
 */
using System.Collections;
using UnityEngine;

public class ShareManager : MonoBehaviour {

	public enum ShareType {GAME, ITEM, CUSTOMER, DEAL, END_GAME}

	#region public methods
	public void Share(ShareType shareType) {
		// Off mobile platforms, every request is ignored.
		if(!IsShareEnabled()) {
			return;
		}

		switch(shareType) {
		case ShareType.GAME:
			ShareGameLink(shareType);
			break;
		case ShareType.ITEM:
			ShareScreenshot(shareType);
			break;
		// CUSTOMER, DEAL and END_GAME all end up here.
		default:
			Debug.LogError("ShareType: " + shareType +  " non gestito.");
			break;
		}
	}
	#endregion

	#region private methods
	private void ShareGameLink(ShareType shareType) {
		var share = new NativeShare();
		share.SetSubject(TextManager.ShareThisGame()); 
		share.SetTitle(TextManager.ShareThisGame());
		share.SetText(TextManager.ShareText(shareType));
		
		share.Share();
	}
	
	private void ShareScreenshot(ShareType shareType) {
		StartCoroutine(IEShareScreenshot(shareType));
	}
	
	private IEnumerator IEShareScreenshot(ShareType shareType) {
		var objectToShare = new NativeShare();
		objectToShare.SetSubject(TextManager.ShareThisGame()); 
		objectToShare.SetTitle(TextManager.ShareThisGame());
		objectToShare.SetText(TextManager.ShareText(shareType));
	
		float windowAspectRatio = (float)Screen.width / Screen.height;

		int offsetX = 0;
		int offsetY = 0;
		
		int newWidth = Screen.width;
		int newHeight = Screen.height;

		Texture2D screenShot;
		// 1.7777778 is 16/9; e.g. 1600x1200 (1.33) gives height 900 and offsetY (1200-900)/2 =
		// 150, while 2400x1000 (2.4) gives width 1778 and offsetX 311.
		if (windowAspectRatio < 1.7777778f) {
			
			// Height adjust case
			newHeight = Mathf.RoundToInt(Screen.width * 9.0f / 16.0f);
			screenShot = new Texture2D(Screen.width, newHeight);
			// The margin is halved with integer division before rounding, so an odd margin drops
			// its half pixel.
			offsetY = Mathf.RoundToInt((Screen.height - newHeight) / 2);
			
		} else if (windowAspectRatio > 1.7777778f) {

			// Width adjust case
			newWidth = Mathf.RoundToInt(Screen.height * 16.0f/9.0f);
			screenShot = new Texture2D(newWidth, Screen.height);
			offsetX = Mathf.RoundToInt((Screen.width - newWidth) / 2);
		} else {
			screenShot = new Texture2D(newWidth, newHeight);
		}
		
		// ReadPixels must run after the frame has rendered, otherwise it reads an incomplete
		// buffer.
		yield return new WaitForEndOfFrame();

		screenShot.ReadPixels(new Rect(offsetX, offsetY, newWidth, newHeight), 0, 0, false);
		screenShot.Apply();
		
		string timestamp = Utils.GetTimestamp();

		SaveService.SaveScreenshot(screenShot, timestamp);
		// The texture is destroyed once encoded; the PNG on disk is what gets attached.
		Destroy(screenShot);

		// The same timestamp is used so the lookup finds the file just saved.
		objectToShare.AddFile(SaveService.GetScreenshotPath(timestamp), "image/png");
		objectToShare.Share();
	}
	#endregion

	#region GETTER/SETTER
	public static bool IsShareEnabled() {
		return Utils.IsMobilePlatformOrTarget();
	}
	#endregion
}
