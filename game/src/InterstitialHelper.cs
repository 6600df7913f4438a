/*
 * Decides whether to show a Unity Ads video before a scene change, then makes the change once the
 * video ends. RestartLevel, LoadMenu and NextLevel all go through ShowAd. ShowAd returns an
 * already-resolved promise when no ad is shown, so the transition runs immediately. When an ad is
 * shown, HandleShowResult logs the outcome, renews the powerup boost after a finished rewarded
 * video, and resolves adPromise to release the transition.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Promises;

public class InterstitialHelper : MonoBehaviour
{
	private const string NormalAdId = "";
	private const string RewardedAdId = "rewardedVideo";

	private const float AdInterval = 180.0f;
	private const int MinAttempts = 3;
	private const int MinLevelsCompleteCount = 4;


	private const string androidGameId = "YOUR_ANDROID_GAME_ID";
	private const string iosGameId = "YOUR_IOS_GAME_ID";


	public bool TestMode;

	private float lastAdAt;
	private int attemptsSinceAd;
	private Deferred adPromise;

	private bool wasRewarded;

	void Awake()
	{
		Dependencies.Set(this);
	}

	void Start()
	{
		string gameId = androidGameId;

		if (Advertisement.isSupported)
		{
			if (!Advertisement.isInitialized)
			{
				Advertisement.Initialize(gameId, TestMode);
			}
		}
	}

	public void RestartLevel(bool rewarded = false)
	{
		var promise = ShowAd(rewarded);
		promise.Done(() =>
		{
			var sceneLoader = Dependencies.Get<SceneLoader>();
			sceneLoader.ReloadScene();
		});
	}

	public void LoadMenu()
	{
		var promise = ShowAd(false);
		promise.Done(() =>
		{
			var sceneLoader = Dependencies.Get<SceneLoader>();
			sceneLoader.LoadScene(SceneLoader.SceneName.Menu, true);
		});
	}

	public void NextLevel()
	{
		var promise = ShowAd(false);
		promise.Done(() =>
		{
			var levelMap = Dependencies.Get<LevelMap>();
			levelMap.LoadLevelByIndex(levelMap.CurrentLevelIndex+1);
		});
	}


	Promise ShowAd(bool rewarded)
	{
		var promise = ShowAdDo(rewarded);
		if (promise == null)
		{
			var deferred = new Deferred();
			deferred.Resolve();
			promise = deferred;
		}
		return promise;
	}


	float TimePassedSinceAd { get { return Time.realtimeSinceStartup - lastAdAt; } }

	public bool IsReady
	{
		get { return Advertisement.IsReady(RewardedAdId);}
	}

	Promise ShowAdDo(bool rewarded)
	{
		// Every call counts as an attempt, including those that end up showing nothing.
		attemptsSinceAd += 1;

		if (!rewarded)
		{
			// A normal ad needs at least 3 attempts and 180 real seconds since the last one.
			// lastAdAt starts at 0, so the first check measures from startup. For example, a third
			// attempt at 200 s passes this check. Rewarded ads skip every gate in this block.
			if (attemptsSinceAd < MinAttempts || TimePassedSinceAd < AdInterval)
			{
				return null;
			}

			var pref = Dependencies.Get<Persistent>();
			if (pref.LevelCompleteCount < MinLevelsCompleteCount)
			{
				return null;
			}
			
			if (pref.SavedData.HasProduct(ProductId.NoAds))
			{
				return null;
			}

			if (pref.PowerupBoostActive)
			{
				return null;
			}
		}


		// Both kinds still need their placement ready. Otherwise null is returned and the
		// transition happens without an ad.
		if (Advertisement.IsReady(rewarded ? RewardedAdId : NormalAdId))
		{
			var sceneLoader = Dependencies.Get<SceneLoader>();
			sceneLoader.ShowLoadingScreen();

			adPromise = new Deferred();

			ShowOptions options = new ShowOptions
			{
				resultCallback = HandleShowResult
			};

			Advertisement.Show(rewarded ? RewardedAdId : NormalAdId, options);

			// The attempt count and timer reset only when an ad is actually shown.
			attemptsSinceAd = 0;
			lastAdAt = Time.realtimeSinceStartup;
			wasRewarded = rewarded;

			return adPromise;
		}

		return null;
	}

	void HandleShowResult(ShowResult result)
	{
		var tracking = Dependencies.Get<TrackingWrapper>();
		tracking.LogEvent("ad", wasRewarded?"rewarded":"normal", result.ToString());

		switch (result)
		{
			case ShowResult.Finished:
				Debug.Log("The ad was successfully shown.");
				if (wasRewarded)
				{
					var pref = Dependencies.Get<Persistent>();
					pref.RenewPowerupBoost();
				}
				break;
			case ShowResult.Skipped:
				Debug.Log("The ad was skipped before reaching the end.");
				break;
			case ShowResult.Failed:
				Debug.LogError("The ad failed to be shown.");
				break;
		}

		// Resolving runs the Done callback that ShowAd's caller attached, which performs the scene
		// change.
		adPromise.Resolve();
		adPromise = null;
	}
}
