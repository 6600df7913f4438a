using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary> Each test starts the game as the example does and plays it through its commands. </summary>
public class GameTest
{
	/// <summary>
	/// xUnit builds a new instance per test, so every test restarts the scene and lets one frame
	/// run before its own commands.
	/// </summary>
	public GameTest()
	{
		Scenes.Start(false, false);
		Do("frames 1");
	}

	/// <summary>
	/// Commands run in the given order, one string each, through the same parser the example uses.
	/// </summary>
	protected static void Do(params string[] commands)
	{
		foreach (var command in commands)
		{
			Program.Run(command);
		}
	}

	protected static GameObject Obj(string name) { return GameObject.Find(name); }
	/// <summary>
	/// Throws if no active object has that name, because Find then returns null.
	/// </summary>
	protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	protected static string Scene { get { return SceneManager.GetActiveScene().name; } }
	protected static Persistent Pref { get { return Dependencies.Get<Persistent>(); } }
	/// <summary>
	/// Counts only active objects under Canvas whose name matches exactly. Clones carry the
	/// "(Clone)" suffix.
	/// </summary>
	protected static int Count(string name) { return Obj("Canvas").GetComponentsInChildren<Transform>().Count(t => t.name == name); }
}

public class HudTests : GameTest
{
	[Fact]
	public void HealthMeterFillsColoursBlinksAndFlashes()
	{
		Do("frames 2", "hurt 30", "frames 1");
		var meter = Get<Image>("HealthMeter");
		// The third argument compares to three decimal places.
		Assert.Equal(0.8f, meter.fillAmount, 3);
		Assert.Equal(0.7f, meter.color.g, 3);
		Do("frames 20", "hurt 10", "frames 15");
		// The second hit killed the first flash, whose end would have hidden the overlay.
		Assert.NotNull(Obj("DamageOverlay"));
		Assert.True(Get<Image>("DamageOverlay").color.a > 0f);
		Do("hurt 20");
		// Collects the distinct enabled states over 30 frames. Two states means the meter blinked
		// at least once.
		var shown = new HashSet<bool>();
		for (int i = 0; i < 30; i++)
		{
			Do("frames 1");
			shown.Add(meter.enabled);
		}
		Assert.Equal(2, shown.Count);
		Do("hurt 100", "frames 1");
		Assert.Equal(0f, meter.fillAmount);
		Assert.Null(Obj("DamageOverlay"));
	}

	[Fact]
	public void TimeAndPickupLabels()
	{
		Do("wait 1", "pickup", "frames 1");
		Assert.Equal("1/3", Get<Text>("Pickups").text);
		Dependencies.Get<ScoreManager>().LevelTime = 7.38f;
		Do("frames 1");
		// 7.38 shows as "7.3", so the tenths are cut off rather than rounded.
		Assert.Equal("7.3", Get<Text>("Points").text);
		Dependencies.Get<ScoreManager>().LevelTime = 64.5f;
		Do("frames 1");
		// 64.5 shows as "1:04": minutes, then whole seconds padded to two digits.
		Assert.Equal("1:04", Get<Text>("Points").text);
	}

	[Fact]
	public void BestTimeShownOnlyWhenStored()
	{
		Do("frames 2");
		Assert.Null(Obj("PointsBest"));
		Assert.Equal(-10f, Obj("Points").transform.localPosition.y);
		Pref.SavedData.Results["Level01"] = new Persistent.LevelResult { Time = 75 };
		// The stored best is read only at load, hence the reload.
		Dependencies.Get<SceneLoader>().ReloadScene();
		Do("frames 2");
		Assert.Equal("(1:15)", Get<Text>("PointsBest").text);
	}

	[Fact]
	public void PauseMenuStopsTimeAndClosingRestoresAll()
	{
		Do("wait 1", "click MenuButton", "wait 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Dependencies.Get<MusicPlayer>().LowPassFilter);
		Assert.Equal(100f, Obj("HealthPanel").transform.localPosition.y, 2);
		Do("key Escape", "wait 1");
		Assert.Equal(0, Count("GameMenu(Clone)"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Dependencies.Get<MusicPlayer>().LowPassFilter);
		Do("wait 1");
		Assert.Equal(0f, Obj("HealthPanel").transform.localPosition.y, 2);
		// A second Escape one frame after the first still leaves exactly one menu.
		Do("key Escape", "frames 1", "key Escape", "frames 1");
		Assert.Equal(1, Count("GameMenu(Clone)"));
	}

	[Fact]
	public void EventsOpenMessagesAndPanels()
	{
		Do("wait 1", "pickup", "pickup", "pickup");
		Assert.Equal("All pickups collected!", Obj("QuickMessage(Clone)").GetComponentInChildren<Text>().text);
		Do("event PickupZoneActivated", "wait 1");
		Assert.Equal(100f, Obj("TimePanel").transform.localPosition.y, 2);
		// Game over appears between 1.9 and 2.1 seconds after death, while the death is counted at
		// once.
		Do("hurt 100", "wait 1.9");
		Assert.Equal(1, Pref.DeathsThisSession);
		Assert.Null(Obj("GameOver(Clone)"));
		Do("wait 0.2");
		Assert.NotNull(Obj("GameOver(Clone)"));
		Do("event LevelComplete 2", "frames 1");
		Assert.NotNull(Obj("LevelComplete(Clone)"));
	}
}

public class PanelTests : GameTest
{
	[Fact]
	public void LevelCompleteShowsTimeStarsAndPreviousBest()
	{
		Pref.SavedData.Results["Level01"] = new Persistent.LevelResult { Time = 90 };
		Dependencies.Get<ScoreManager>().LevelTime = 75;
		Do("event LevelComplete 3", "frames 1");
		Assert.Equal("1:15", Get<Text>("Result").text);
		Assert.Equal("1:30", Get<Text>("PreviousBest").text);
		Assert.All(new[] { "Star1", "Star2", "Star3" }, star => Assert.NotNull(Obj(star)));
		Assert.Equal(1, Pref.LevelCompleteCount);
		Assert.Null(Obj("NewCar"));
		Do("click Next");
		Assert.Equal("Level02", Scene);
	}

	[Fact]
	public void LevelCompleteButtonsReachTheirScenes()
	{
		Do("event LevelComplete 1", "frames 1", "click Retry");
		Assert.Equal("Level01", Scene);
		Assert.Null(Obj("LevelComplete(Clone)"));
		// Space acts as Next on the level-complete panel.
		Do("frames 1", "event LevelComplete 1", "frames 1", "key Space");
		Assert.Equal("Level02", Scene);
		Do("frames 1", "event LevelComplete 1", "frames 1", "click NewCar");
		Assert.Equal("Vehicles", Scene);
		Assert.Equal(VehicleType.Jeep, VehicleSelection.OverrideDefaultVehicle);
		// Next from the level at index 2 leads to Outro instead of another level.
		Dependencies.Get<LevelMap>().LoadLevelByIndex(2);
		Do("frames 1", "event LevelComplete 1", "frames 1", "click Next");
		Assert.Equal("Outro", Scene);
		Dependencies.Get<LevelMap>().LoadLevelByIndex(2);
		Do("frames 1", "event LevelComplete 1", "frames 1", "click Menu");
		Assert.Equal("Menu", Scene);
	}

	[Fact]
	public void LevelFailedButtonsReachTheirScenes()
	{
		Do("hurt 100", "wait 2.1", "click Retry");
		Assert.Null(Obj("GameOver(Clone)"));
		Do("frames 1", "hurt 100", "wait 2.1", "key Space");
		Assert.Null(Obj("GameOver(Clone)"));
		Assert.Equal("Level01", Scene);
		Do("frames 1", "hurt 100", "wait 2.1", "click Menu");
		Assert.Equal("Menu", Scene);
	}

	[Fact]
	public void RewardedAdOfferedOnlyWhenItsConditionsHold()
	{
		// Each action breaks one condition of the baseline set below. Null breaks none and must
		// stay last, because the loop leaves its ad button up for the click after it.
		var unsets = new Action[] { () => Pref.LevelCompleteCount = 3, () => Pref.DeathsThisSession = 0, () => Pref.PowerupBoostActive = true, null };
		foreach (var unset in unsets)
		{
			Pref.LevelCompleteCount = 4;
			Pref.DeathsThisSession = 1;
			Pref.PowerupBoostActive = false;
			unset?.Invoke();
			// Reloading makes the level start under the values just set.
			Dependencies.Get<SceneLoader>().ReloadScene();
			Do("frames 1", "hurt 100", "wait 2.1");
			Assert.NotNull(Obj("GameOver(Clone)"));
			Assert.Equal(unset == null, Obj("RewardedAd") != null);
		}
		Do("click RewardedAd", "frames 1");
		Assert.NotNull(Obj("RewardedAdPopup(Clone)"));
	}

	[Fact]
	public void NewCarButtonOpensVehiclesWithItsVehicle()
	{
		Do("frames 1", "click NewCarButton");
		Assert.Equal("Vehicles", Scene);
		Assert.Equal(VehicleType.Truck, VehicleSelection.OverrideDefaultVehicle);
	}
}

public class ServiceTests : GameTest
{
	/// <summary> The loading screen opens only when an ad shows; the scene waits for the ad's end. </summary>
	static bool AdShown(Action request)
	{
		request();
		// Checked before any frame runs. The frame after it lets the pending scene change go
		// through.
		var shown = Obj("LoadingScreen(Clone)") != null;
		Do("frames 1");
		return shown;
	}

	[Fact]
	public void NormalAdsFollowTheRules()
	{
		var ads = Dependencies.Get<InterstitialHelper>();
		Do("frames 1");
		Assert.True(Advertisement.isInitialized);
		Pref.LevelCompleteCount = 4;
		Assert.False(AdShown(() => ads.RestartLevel()));
		// Even after 180 seconds a restart shows no ad here, while going to the next level does.
		Do("wait 180");
		Assert.False(AdShown(() => ads.RestartLevel()));
		Assert.True(AdShown(() => ads.NextLevel()));
		Assert.Equal("Level02", Scene);
		Assert.False(Pref.PowerupBoostActive);
		// Right after an ad, restarts show none.
		for (int i = 0; i < 3; i++)
		{
			Assert.False(AdShown(() => ads.RestartLevel()));
		}
		Do("wait 180");
		Pref.LevelCompleteCount = 3;
		Assert.False(AdShown(() => ads.RestartLevel()));
		Pref.LevelCompleteCount = 4;
		Pref.PowerupBoostActive = true;
		Assert.False(AdShown(() => ads.RestartLevel()));
		Pref.PowerupBoostActive = false;
		Pref.SavedData.Products.Add(ProductId.NoAds);
		Assert.False(AdShown(() => ads.LoadMenu()));
		Assert.Equal("Menu", Scene);
	}

	[Fact]
	public void RewardedAdSkipsTheRulesAndRenewsTheBoost()
	{
		// Console output is captured to find the tracking line. The finally restores it so a
		// failing call cannot leave later tests writing into this log.
		var log = new StringWriter();
		var console = Console.Out;
		Console.SetOut(log);
		try
		{
			Pref.SavedData.Products.Add(ProductId.NoAds);
			Do("frames 1");
			// The rewarded request shows an ad even though NoAds is owned.
			Assert.True(AdShown(() => Dependencies.Get<InterstitialHelper>().RestartLevel(true)));
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.True(Pref.PowerupBoostActive);
		Assert.Contains("Tracking: ad rewarded Finished", log.ToString());
		Assert.Equal("Level01", Scene);
	}

	[Fact]
	public void DialogsOpenOneAtATimeInOrder()
	{
		var done = new List<string>();
		var dialogs = Dependencies.Get<GenericDialogManager>();
		// Each dialog waits for the one before it to close. Done receives its message in the same
		// order.
		dialogs.AddMessage("first").Done(done.Add);
		dialogs.AddMessage("second").Done(done.Add);
		Do("frames 1");
		Assert.Equal(1, Count("Dialog(Clone)"));
		Assert.Equal("first", Get<Text>("Message").text);
		Do("click OK", "frames 1");
		Assert.Equal(new[] { "first" }, done);
		Assert.Equal("second", Get<Text>("Message").text);
		Do("click OK", "frames 1");
		Assert.Equal(new[] { "first", "second" }, done);
		Assert.Equal(0, Count("Dialog(Clone)"));
	}

	[Fact]
	public void MiniMapMovesUnderTheCarIcon()
	{
		Do("frames 1", "move 10 20 90", "indicator 5 5", "frames 1");
		// Position 10, 20 puts the map at -20, -40: minus twice the car position. Heading 90 turns
		// the icon to 270.
		Assert.Equal(-20f, Obj("Map").transform.localPosition.x, 3);
		Assert.Equal(-40f, Obj("Map").transform.localPosition.y, 3);
		Assert.Equal(270f, Obj("CarIcon").transform.eulerAngles.z, 2);
		Assert.Equal(10f, Obj("PickupIndicator(Clone)").transform.localPosition.y, 3);
		Assert.Equal(Obj("Map").transform, Obj("PickupIndicator(Clone)").transform.parent);
	}

	[Fact]
	public void MiniMapRenderedOnceAndWrittenWithTheFlag()
	{
		var file = "Docs/LevelMaps/00Level01.png";
		// Deleting first keeps a file left from an earlier run from passing the check.
		if (File.Exists(file)) File.Delete(file);
		Do("frames 1");
		Assert.False(Get<Camera>("MiniMapCamera").enabled);
		Assert.False(File.Exists(file));
		Scenes.Start(false, true);
		Do("frames 1");
		// Compares the first four bytes against the start of the PNG signature.
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(file).Take(4));
	}
}
