// No analytics service is part of this code: events are written to the log.
using UnityEngine;

public class TrackingWrapper : MonoBehaviour
{
	void Awake()
	{
		Dependencies.Set(this);
	}

	public void LogEvent(string category, string action, string label)
	{
		Debug.Log("Tracking: " + category + " " + action + " " + label);
	}
}
