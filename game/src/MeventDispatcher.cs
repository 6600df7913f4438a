using System.Collections.Generic;

/// <summary>
/// Sends events of type T to every listener added.
/// </summary>
public class MeventDispatcher<T>
{
	private static MeventDispatcher<T> instance;
	private List<IMeventListener<T>> listeners = new List<IMeventListener<T>>();

	public static MeventDispatcher<T> Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new MeventDispatcher<T>();
			}
			return instance;
		}
	}

	public void AddListener(IMeventListener<T> listener)
	{
		listeners.Add(listener);
	}

	public void RemoveListener(IMeventListener<T> listener)
	{
		listeners.Remove(listener);
	}

	public void Dispatch(T mevent)
	{
		// A copy, so that a listener may add or remove listeners while the event is sent.
		foreach (var listener in listeners.ToArray())
		{
			listener.OnMevent(mevent);
		}
	}
}
