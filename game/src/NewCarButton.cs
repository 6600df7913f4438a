/*
 * Clicking the button sets UnlockedVeh as the vehicle override and loads the Vehicles scene, the
 * same action LevelCompletePanel wires to its new-car graphic.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class NewCarButton : MonoBehaviour
{
    public VehicleType UnlockedVeh;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            VehicleSelection.OverrideDefaultVehicle = UnlockedVeh;
            Dependencies.Get<SceneLoader>().LoadScene(SceneLoader.SceneName.Vehicles, true);
        });
    }
}
