using UnityEngine;

/// <summary>
/// Counts the level's pickups that remain; when none remain, AllPickupsCollected is sent.
/// </summary>
public class PickupManager : MonoBehaviour
{
	public int TotalPickupCount;

	public delegate void PickupsUpdateHandler(int remaining);
	public event PickupsUpdateHandler OnPickupsUpdate;

	private int remaining;

	void Awake()
	{
		Dependencies.Set(this);
		remaining = TotalPickupCount;
	}

	public void CollectPickup()
	{
		remaining--;
		if (OnPickupsUpdate != null)
		{
			OnPickupsUpdate(remaining);
		}

		if (remaining == 0)
		{
			MeventDispatcher<Mevent>.Instance.Dispatch(new Mevent { Type = Mevent.MeventType.AllPickupsCollected });
		}
	}
}
