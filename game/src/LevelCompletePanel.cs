/*
 * Fills the level-complete screen from LevelCompleteMevent, which Hud assigns right after
 * instantiating the panel. Start increments LevelCompleteCount, which InterstitialHelper uses to
 * gate ads. It shows the score, stars and saved best time. It then wires the buttons: the
 * next-level action loads the outro after the last level, and a new-car button appears only when a
 * vehicle unlocks.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCompletePanel : MonoBehaviour
{
	public Mevent LevelCompleteMevent { get; set; }

	public Button NextLevelBtn;
	public Button RetryBtn;
	public Button MenuBtn;

	public Text Result;
	public Text PreviousBest;

	public GameObject NewCarGfx;

	public GameObject[] Stars;

	private bool wasLastLevel;

	void Start()
	{
		var persistent = Dependencies.Get<Persistent>();
		var res = persistent.SavedData.GetResult(LevelCompleteMevent.LevelComplete.LevelName);
		persistent.LevelCompleteCount++;

		Result.text = fenladex.NumberFormatter.FormatTime((int)LevelCompleteMevent.LevelComplete.Score);

		int star = LevelCompleteMevent.LevelComplete.Stars;
		// Stars must have at least as many entries as the star count in the event.
		for (int i = 0; i < star; i++)
		{
			Stars[i].SetActive(true);
		}

		if (res != null)
		{
			PreviousBest.text = fenladex.NumberFormatter.FormatTime((int)res.Time);
		}

		// Any index at or beyond LevelCount - 1 counts as the last level. With 10 levels, index 9
		// leads to the outro.
		if (LevelCompleteMevent.LevelComplete.LevelIndex >= Dependencies.Get<LevelMap>().LevelCount-1)
		{
			wasLastLevel = true;
		}


		NextLevelBtn.onClick.AddListener(Next);


        var unlockedVeh = Dependencies.Get<VehicleSelection>().GetLevelFinishUnlockVehicle();
        if (unlockedVeh == VehicleType.None)
        {
            NewCarGfx.SetActive(false);
        }
        else
        {
            NewCarGfx.SetActive(true);

            NewCarGfx.GetComponent<Button>().onClick.AddListener(() =>
            {
                // The static override tells the Vehicles scene which vehicle to preselect.
                VehicleSelection.OverrideDefaultVehicle = unlockedVeh;
                Dependencies.Get<SceneLoader>().LoadScene(SceneLoader.SceneName.Vehicles, true);
            });
        }

		RetryBtn.onClick.AddListener(() =>
		{
			Dependencies.Get<InterstitialHelper>().RestartLevel(false);
		});

		MenuBtn.onClick.AddListener(() =>
		{
			Dependencies.Get<InterstitialHelper>().LoadMenu();
		});
	}


	public void Update()
	{
		// Space does the same as the next-level button.
		if (Input.GetKeyDown(KeyCode.Space))
		{
			Next();
		}
	}

	void Next()
	{
		if (!wasLastLevel)
		{
			Dependencies.Get<InterstitialHelper>().NextLevel();
		}
		else
		{
			Dependencies.Get<SceneLoader>().LoadScene(SceneLoader.SceneName.Outro, true);
		}
	}
}
