using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The level scenes in play order.
/// </summary>
public class LevelMap : MonoBehaviour
{
	public string[] Levels;

	void Awake()
	{
		Dependencies.Set(this);
	}

	public string CurrentLevel
	{
		get { return SceneManager.GetActiveScene().name; }
	}

	/// <summary> -1 outside the levels. </summary>
	public int CurrentLevelIndex
	{
		get { return Array.IndexOf(Levels, CurrentLevel); }
	}

	public int LevelCount
	{
		get { return Levels.Length; }
	}

	public void LoadLevelByIndex(int index)
	{
		SceneManager.LoadScene(Levels[index]);
	}
}
