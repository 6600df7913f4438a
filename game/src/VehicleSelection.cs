using UnityEngine;

public enum VehicleType
{
	None,
	Buggy,
	Jeep,
	Truck
}

public class VehicleSelection : MonoBehaviour
{
	/// <summary> The vehicle the vehicle scene shows first, when not None. </summary>
	public static VehicleType OverrideDefaultVehicle = VehicleType.None;

	/// <summary> The vehicle that finishing each level unlocks, by level index. </summary>
	public VehicleType[] LevelFinishUnlocks;

	void Awake()
	{
		Dependencies.Set(this);
	}

	public VehicleType GetLevelFinishUnlockVehicle()
	{
		var index = Dependencies.Get<LevelMap>().CurrentLevelIndex;
		if (index < 0 || index >= LevelFinishUnlocks.Length)
		{
			return VehicleType.None;
		}
		return LevelFinishUnlocks[index];
	}
}
