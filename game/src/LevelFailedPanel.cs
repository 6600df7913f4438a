/*
 * Shows the level-failed panel with retry and menu buttons, and a rewarded-ad button shown only
 * when its conditions are met.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelFailedPanel : MonoBehaviour
{
	public Button RetryBtn;
	public Button MenuBtn;
	public Button RewardedAdBtn;

	public GameObject RewardedAdPopupPrefab;

	void Start()
	{
		var pref = Dependencies.Get<Persistent>();
		// The offer requires more than 3 completed levels, more than one death this session, no
		// active boost and a ready rewarded placement.
		var rewardedAd = pref.LevelCompleteCount > 3 && pref.DeathsThisSession > 1 && !pref.PowerupBoostActive && Dependencies.Get<InterstitialHelper>().IsReady;
		RewardedAdBtn.gameObject.SetActive(rewardedAd);
		if (rewardedAd)
		{
			RewardedAdBtn.onClick.AddListener(() =>
			{
				var obj = Instantiate(RewardedAdPopupPrefab);
				obj.transform.SetParent(transform.parent, false);
            });
        }

		RetryBtn.onClick.AddListener(() =>
		{
			Dependencies.Get<InterstitialHelper>().RestartLevel();
		});

		MenuBtn.onClick.AddListener(() =>
		{
			Dependencies.Get<InterstitialHelper>().LoadMenu();
        });
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
			Dependencies.Get<InterstitialHelper>().RestartLevel();
        }
    }
}
