/*
 * Builds in code the object trees that the game's scenes and prefabs hold. Start sets the input
 * and map flags, registers OnSceneLoaded, builds the Persistent tree of cross-scene managers and
 * prefabs, activates it and loads the first level. Each later scene load reaches OnSceneLoaded,
 * which builds a level tree only for names in Levels. Every tree is built inactive and switched on
 * once all its fields are set, and prefab templates sit under inactive Prefabs objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using fenladex.animation;
using fenladex.gui;
using fenladex.input;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds what the game's scenes and prefabs hold and sets the scene data that
/// Unity's inspector would. Prefabs are kept under inactive "Prefabs" objects.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The play order; LevelMap indexes it, and OnSceneLoaded builds only scenes named here.
	/// </summary>
	public static readonly string[] Levels = { "Level01", "Level02", "Level03" };

	/// <summary> Starts a new run: the objects kept across scenes, then the first level. </summary>
	public static void Start(bool touch, bool writeMaps)
	{
		Engine.Reset();
		Input.touchSupported = touch;
		MiniMapRenderer.WriteMaps = writeMaps;
		// Reset by hand because it is static and so outlives scenes and runs.
		VehicleSelection.OverrideDefaultVehicle = VehicleType.None;
		if (writeMaps)
		{
			Directory.CreateDirectory("Docs/LevelMaps");
		}
		// Removing first keeps the handler registered once when Start runs again; removing a
		// handler that was never added does nothing.
		SceneManager.sceneLoaded -= OnSceneLoaded;
		SceneManager.sceneLoaded += OnSceneLoaded;

		// Built inactive so that the components' Awake, which registers them through
		// Dependencies.Set, runs only when the root is switched on below, after fields such as
		// Levels and LevelFinishUnlocks are set.
		var root = Obj("Persistent", null, false);
		root.AddComponent<Persistent>();
		// Templates hang under this inactive object, so they stay inactive in the hierarchy even
		// though their own active flag is on.
		var prefabs = Obj("Prefabs", root, false);
		Obj("Ads", root).AddComponent<InterstitialHelper>();
		Obj("SceneLoader", root).AddComponent<SceneLoader>();
		Obj("LevelMap", root).AddComponent<LevelMap>().Levels = Levels;
		Obj("VehicleSelection", root).AddComponent<VehicleSelection>().LevelFinishUnlocks = new[] { VehicleType.None, VehicleType.Jeep, VehicleType.Truck };
		var music = Obj("Music", root);
		// The music plays from the start; the low-pass filter starts off, and
		// MusicPlayer.LowPassFilter switches it.
		music.AddComponent<AudioSource>().Play();
		music.AddComponent<AudioLowPassFilter>().enabled = false;
		music.AddComponent<MusicPlayer>();
		Obj("Tracking", root).AddComponent<TrackingWrapper>();
		Obj("TouchInput", root).AddComponent<TouchInput>();

		var dialogs = Obj("Dialogs", root).AddComponent<GenericDialogManager>();
		dialogs.DialogPrefab = Obj("Dialog", prefabs);
		Label("Message", dialogs.DialogPrefab, "");
		// The OK button's DestroyTarget is the dialog template root that the button sits under.
		Obj("OK", dialogs.DialogPrefab).AddComponent<DestroyButton>().DestroyTarget = dialogs.DialogPrefab;
		dialogs.LoadingScreenPrefab = Obj("LoadingScreen", prefabs);
		Label("Text", dialogs.LoadingScreenPrefab, "Loading...");

		root.SetActive(true);
		// LevelMap loads Level01 through SceneManager.LoadScene, whose sceneLoaded event calls
		// OnSceneLoaded, so the first level is built within this call.
		Dependencies.Get<LevelMap>().LoadLevelByIndex(0);
	}

	static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		Console.WriteLine("Scene loaded: " + scene.name);
		// Other scene names, such as SceneLoader's Menu or Vehicles, get nothing built.
		if (Array.IndexOf(Levels, scene.name) >= 0)
		{
			BuildLevel(scene.name);
		}
	}

	static void BuildLevel(string name)
	{
		// Named after the scene, which is how Program.Show finds it, and left inactive until the
		// end so that each Awake sees its fields set; for example, PickupManager copies
		// TotalPickupCount in Awake.
		var level = Obj(name, null, false);
		var prefabs = Obj("Prefabs", level, false);
		var canvas = Obj("Canvas", level);
		canvas.tag = "Canvas";

		var hud = Obj("Hud", canvas).AddComponent<Hud>();
		// Health colours run from red at 0 to green at 1.
		hud.HealthColors = new Gradient { colorKeys = new[] { new GradientColorKey(Color.red, 0f), new GradientColorKey(Color.green, 1f) } };
		var health = Widget("HealthPanel", hud.gameObject);
		hud.HealthMeter = Obj("HealthMeter", health).AddComponent<Image>();
		var time = Widget("TimePanel", hud.gameObject);
		hud.Points = Label("Points", time, "0.0");
		hud.PointsBest = Label("PointsBest", time, "");
		hud.PointsYPosNoBest = -10;
		var pickups = Widget("PickupsPanel", hud.gameObject);
		hud.Pickups = Label("Pickups", pickups, "0/3");
		var menuButton = Widget("MenuButton", hud.gameObject);
		hud.GameMenuButton = menuButton.AddComponent<Button>();
		// These four widgets are hidden while the game menu is open, and each slides in from above
		// through Widget.
		hud.HideOnMenu = new List<GameObject> { health, time, pickups, menuButton };
		// The damage overlay and the intro fade-in start inactive.
		hud.DamageOverlay = Obj("DamageOverlay", hud.gameObject, false).AddComponent<Image>();
		hud.DamageOverlay.color = Color.red;
		hud.IntroFadeIn = Obj("IntroFadeIn", hud.gameObject, false).AddComponent<Image>();

		var menu = Obj("GameMenu", prefabs);
		menu.AddComponent<FadeInOut>();
		var sequencer = menu.AddComponent<AnimSequencer>();
		sequencer.SequenceIns = sequencer.SequenceOuts = true;
		// The title slides from -400 and Resume from 400, along SlideInOut's default axis, since
		// no axis is set here, unlike in Widget.
		Label("Title", menu, "Paused").gameObject.AddComponent<SlideInOut>().From = -400;
		var resume = Obj("Resume", menu);
		resume.AddComponent<SlideInOut>().From = 400;
		var close = resume.AddComponent<ClosePanelButton>();
		// Resume closes the menu panel it belongs to.
		close.Panel = menu;
		close.ListenToKeyboard = true;
		hud.GameMenuPrefab = menu;

		hud.QuickMessagePrefab = Obj("QuickMessage", prefabs);
		// Each quick message carries a DelayedDestroy with Delay 2.
		hud.QuickMessagePrefab.AddComponent<DelayedDestroy>().Delay = 2;
		Label("Text", hud.QuickMessagePrefab, "");

		var complete = Obj("LevelComplete", prefabs).AddComponent<LevelCompletePanel>();
		complete.Result = Label("Result", complete.gameObject, "");
		complete.PreviousBest = Label("PreviousBest", complete.gameObject, "-");
		// The three stars start inactive.
		complete.Stars = new[] { Obj("Star1", complete.gameObject, false), Obj("Star2", complete.gameObject, false), Obj("Star3", complete.gameObject, false) };
		complete.NextLevelBtn = Obj("Next", complete.gameObject).AddComponent<Button>();
		complete.RetryBtn = Obj("Retry", complete.gameObject).AddComponent<Button>();
		complete.MenuBtn = Obj("Menu", complete.gameObject).AddComponent<Button>();
		complete.NewCarGfx = Obj("NewCar", complete.gameObject);
		complete.NewCarGfx.AddComponent<Button>();
		hud.LevelCompletePrefab = complete.gameObject;

		var failed = Obj("GameOver", prefabs).AddComponent<LevelFailedPanel>();
		failed.RetryBtn = Obj("Retry", failed.gameObject).AddComponent<Button>();
		failed.MenuBtn = Obj("Menu", failed.gameObject).AddComponent<Button>();
		failed.RewardedAdBtn = Obj("RewardedAd", failed.gameObject).AddComponent<Button>();
		failed.RewardedAdPopupPrefab = Obj("RewardedAdPopup", prefabs);
		// The popup's Watch button calls InterstitialHelper.RestartLevel with true.
		Obj("Watch", failed.RewardedAdPopupPrefab).AddComponent<Button>().onClick.AddListener(() => Dependencies.Get<InterstitialHelper>().RestartLevel(true));
		hud.GameOverPrefab = failed.gameObject;

		var miniMap = Obj("MiniMap", canvas).AddComponent<MiniMap>();
		miniMap.Map = (RectTransform)Obj("Map", miniMap.gameObject).transform;
		miniMap.Map.sizeDelta = new Vector2(200, 200);
		miniMap.CarIndicator = (RectTransform)Obj("CarIcon", miniMap.gameObject).transform;
		miniMap.PickupIndicatorPrefab = Obj("PickupIndicator", prefabs);
		miniMap.PickupZoneIndicatorPrefab = Obj("PickupZoneIndicator", prefabs);
		var miniMapCamera = Obj("MiniMapCamera", level);
		miniMapCamera.tag = "MiniMapCamera";
		miniMapCamera.AddComponent<MiniMapRenderer>().ReplaceShader = Shader.Find("MiniMap/Flat");
		// No Camera is added here, so this line needs one to be on the object once MiniMapRenderer
		// is added.
		miniMapCamera.GetComponent<Camera>().orthographicSize = 50;
		// A 64 by 64 target with a 24-bit depth buffer; an orthographic size of 50 makes the view
		// 100 units tall.
		miniMapCamera.GetComponent<Camera>().targetTexture = new RenderTexture(64, 64, 24);

		Obj("NewCarButton", canvas).AddComponent<Button>().gameObject.AddComponent<NewCarButton>().UnlockedVeh = VehicleType.Truck;

		var car = Obj("Car", level);
		car.AddComponent<Player>();
		car.AddComponent<CollisionSound>();

		var managers = Obj("Managers", level);
		var score = managers.AddComponent<ScoreManager>();
		// Three pickups, matching the HUD's "0/3" label.
		managers.AddComponent<PickupManager>().TotalPickupCount = 3;
		// The level time starts once the intro has faded in.
		var startTimer = managers.AddComponent<DelayedEnable>();
		startTimer.DelayedBehaviour = score;
		startTimer.Delay = 0.5f;

		var pickup = Obj("Pickup", level);
		pickup.transform.localPosition = new Vector3(20, 1, 30);
		var rotator = pickup.AddComponent<Rotator>();
		rotator.axis = Vector3.up;
		rotator.speed = 90;
		var bob = pickup.AddComponent<CurveAnimator>();
		bob.Movement.Animate = true;
		// Y rises to 0.5 at mid-curve and falls back to 0 at 1, a bob of half a unit.
		bob.Movement.Y = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.5f), new Keyframe(1, 0));

		var sparks = Obj("Sparks", level);
		// A one-shot effect lasting one second.
		sparks.AddComponent<ParticleSystem>().loop = false;
		sparks.GetComponent<ParticleSystem>().duration = 1;
		sparks.AddComponent<AutoDestroyingParticleFx>();
		// A marker for the level editor only.
		Obj("SpawnPoint", level).AddComponent<DestroyOnStart>();

		level.SetActive(true);
	}

	/// <summary>
	/// Sets the object's own active flag before parenting, then parents it keeping its local
	/// values, because SetParent is called with worldPositionStays false; a null parent leaves it
	/// at the root.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, bool active = true)
	{
		var obj = new GameObject(name);
		obj.SetActive(active);
		if (parent != null)
		{
			obj.transform.SetParent(parent.transform, false);
		}
		return obj;
	}

	/// <summary>
	/// Returns the Text component, not its object.
	/// </summary>
	static Text Label(string name, GameObject parent, string text)
	{
		var label = Obj(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary> A HUD widget that slides in from above, and out when the menu opens. </summary>
	static GameObject Widget(string name, GameObject parent)
	{
		var widget = Obj(name, parent);
		var slide = widget.AddComponent<SlideInOut>();
		slide.SlideAxis = SlideInOut.Axis.Y;
		// Slides in from 100 along Y.
		slide.From = 100;
		return widget;
	}
}
