using UnityEngine;

/// <summary>
/// The player's car: its health, and its death at zero health.
/// </summary>
public class Player : MonoBehaviour
{
	public float MaxHealth = 100;

	public delegate void HealthUpdateHandler(float health, bool hurting);
	public event HealthUpdateHandler OnHealthUpdate;

	private float health;

	void Awake()
	{
		Dependencies.Set(this);
		health = MaxHealth;
	}

	void Start()
	{
		// Shows the full health once listeners have subscribed in their Awake or Start.
		if (OnHealthUpdate != null)
		{
			OnHealthUpdate(health, false);
		}
	}

	public void Hurt(float damage)
	{
		// A dead car takes no more damage, so each death counts once.
		if (health <= 0f)
		{
			return;
		}

		health = Mathf.Max(health - damage, 0f);
		if (OnHealthUpdate != null)
		{
			OnHealthUpdate(health, true);
		}

		if (health <= 0f)
		{
			Dependencies.Get<Persistent>().DeathsThisSession++;
			MeventDispatcher<Mevent>.Instance.Dispatch(new Mevent { Type = Mevent.MeventType.PlayerKilled });
		}
	}
}
