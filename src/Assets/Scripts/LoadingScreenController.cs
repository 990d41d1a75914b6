/*
 * Restores saved settings, then opens the title level no earlier than two seconds after startup,
 * either at once or through a delayed Invoke.
 */
using UnityEngine;

public class LoadingScreenController : MonoBehaviour
{
	public GUITexture SplashScreenImage;
	
	void Awake()
	{
		if (GameData.Mobile)
			SplashScreenImage.enabled = false;

		float load = Time.time;
		GameData.Restore();

		if (load >= 2.0f)
			Launch();
		else
			Invoke("Launch", 2.0f - load);
	}
	
	private void Launch()
	{
		Application.LoadLevel((int)GameData.Level.Title);
	}
}
