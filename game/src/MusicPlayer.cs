using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
	void Awake()
	{
		Dependencies.Set(this);
	}

	/// <summary> Muffles the music, as behind the pause menu. </summary>
	public bool LowPassFilter
	{
		get { return GetComponent<AudioLowPassFilter>().enabled; }
		set { GetComponent<AudioLowPassFilter>().enabled = value; }
	}
}
