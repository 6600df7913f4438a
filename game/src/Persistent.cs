using System.Collections.Generic;
using UnityEngine;

public enum ProductId
{
	NoAds
}

/// <summary>
/// The player's stored results and products, and the counts kept across scenes.
/// </summary>
public class Persistent : MonoBehaviour
{
	public class LevelResult
	{
		public float Time;
	}

	public class SaveData
	{
		public Dictionary<string, LevelResult> Results = new Dictionary<string, LevelResult>();
		/// <summary> No purchase is made here: products are only those added to this list. </summary>
		public List<ProductId> Products = new List<ProductId>();

		public LevelResult GetResult(string levelName)
		{
			LevelResult result;
			return Results.TryGetValue(levelName, out result) ? result : null;
		}

		public bool HasProduct(ProductId product)
		{
			return Products.Contains(product);
		}
	}

	public SaveData SavedData = new SaveData();
	public int LevelCompleteCount;
	public int DeathsThisSession;
	public bool PowerupBoostActive;

	void Awake()
	{
		Dependencies.Set(this);
		DontDestroyOnLoad(gameObject);
	}

	public void RenewPowerupBoost()
	{
		PowerupBoostActive = true;
	}
}
