/*
 * Loads the Menu, Vehicles or Outro scene by the enum value's name, reloads the active scene, and
 * can first open the loading screen through GenericDialogManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
	public enum SceneName
	{
		Menu,
		Vehicles,
		Outro
	}

	void Awake()
	{
		Dependencies.Set(this);
	}

	public void LoadScene(SceneName scene, bool showLoadingScreen)
	{
		if (showLoadingScreen)
		{
			ShowLoadingScreen();
		}
		SceneManager.LoadScene(scene.ToString());
	}

	public void ReloadScene()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void ShowLoadingScreen()
	{
		Dependencies.Get<GenericDialogManager>().OpenLoadingScreen();
	}
}
