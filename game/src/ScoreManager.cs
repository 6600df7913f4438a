using UnityEngine;

/// <summary>
/// Counts the level time, the score of a level, in seconds.
/// </summary>
public class ScoreManager : MonoBehaviour
{
	public delegate void ScoreUpdateHandler(float score);
	public event ScoreUpdateHandler OnScoreUpdate;

	public float LevelTime;

	void Awake()
	{
		Dependencies.Set(this);
	}

	void Update()
	{
		LevelTime += Time.deltaTime;
		if (OnScoreUpdate != null)
		{
			OnScoreUpdate(LevelTime);
		}
	}
}
