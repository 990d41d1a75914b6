using UnityEngine;

public class SOLLAREXScreen : MonoBehaviour {
	
	public GUITexture SOLLAREXLogo;
	
	// Use this for initialization
	void Awake() {
		// get the texture's size
		float width = SOLLAREXLogo.pixelInset.width;
		float height = SOLLAREXLogo.pixelInset.height;

		// get screen size
		float targetWidth = Screen.width;
		float targetHeight = Screen.height;		
	    
		// get ratio between screen size and texture size
		float ratioWidth = targetWidth / width;  
		float ratioHeight = targetHeight / height;
		
		// update texture size
		if (ratioWidth > ratioHeight) {
			float targetHeight2 = height * ratioWidth;
			float y = (targetHeight - targetHeight2) / 2;
			SOLLAREXLogo.pixelInset = new Rect(0, y, width * ratioWidth, targetHeight2);
		}
		else {
			float targetWidth2 = width * ratioHeight;
			float x = (targetWidth - targetWidth2) / 2;
			SOLLAREXLogo.pixelInset = new Rect(x, 0, targetWidth2, height * ratioHeight);
		}
		Invoke("Launch", 2);
	}
	
	void Launch () {
		Application.LoadLevel((int)GameData.Level.Title);
	}
}
