/*
 * Drives the in-game HUD. Start reads the saved best time and subscribes to pickup, score and
 * health callbacks. It also registers for game events and fades out the intro overlay. Update
 * blinks the health meter at low health. It also opens the pause menu on Escape and undoes the
 * pause once that menu object is gone. OnMevent answers game events with a quick message, the
 * level-complete panel or a delayed game-over screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;

public class Hud : MonoBehaviour, IMeventListener<Mevent>
{
	public List<GameObject> HideOnMenu;
	public Gradient HealthColors;
	public Image HealthMeter;

    [Space]
    public Text Pickups;

    [Space]
    public Text Points;
    public Text PointsBest;

    public float PointsYPosNoBest;

    [Space]
    public Image DamageOverlay;
	public Image IntroFadeIn;

	public Button GameMenuButton;

    [Header("Prefabs")]
    public GameObject GameMenuPrefab;
	public GameObject QuickMessagePrefab;
	public GameObject LevelCompletePrefab;
	public GameObject GameOverPrefab;

	private Tweener damageOverlayTween;

	private GameObject gameMenu;
	private bool gameMenuWasOpen;


	void Awake()
	{
        Dependencies.Set(this);
		IntroFadeIn.gameObject.SetActive(true);
	}

	IEnumerator Start()
	{
		var player = Dependencies.Get<Player>();
        var scoreManager = Dependencies.Get<ScoreManager>();
        var pickupManager = Dependencies.Get<PickupManager>();
        var pref = Dependencies.Get<Persistent>();

		// Best time
        var currentLevelMap = Dependencies.Get<LevelMap>();
		var result = pref.SavedData.GetResult(currentLevelMap.CurrentLevel);

		if (result != null)
		{
			PointsBest.text = "(" + fenladex.NumberFormatter.FormatTime((int)result.Time) + ")";
		}
		else
		{
			// With no saved result, the best-time text is hidden and Points moves to
			// PointsYPosNoBest.
			PointsBest.gameObject.SetActive(false);

			var pos = Points.transform.localPosition;
			pos.y = PointsYPosNoBest;
			Points.transform.localPosition = pos;
		}


		pickupManager.OnPickupsUpdate += (count) =>
		{
			// The display is TotalPickupCount minus the callback value over the total. For
			// example, total 10 and count 3 shows "7/10".
			Pickups.text = string.Format("{0}/{1}", pickupManager.TotalPickupCount - count, pickupManager.TotalPickupCount);
		};

		// Events
		scoreManager.OnScoreUpdate += (score) =>
		{
			// At 60 or more the score is shown through FormatTime as a whole number. Below 60 the
			// float goes to FormatTimeTens unchanged.
			if (score >= 60.0f)
			{
				Points.text = fenladex.NumberFormatter.FormatTime((int)score);
			}
			else
			{
				Points.text = fenladex.NumberFormatter.FormatTimeTens(score);
			}
		};

		player.OnHealthUpdate += (health, hurting) =>
		{
			// healthPercentage is a shared field that Update also reads to decide whether the
			// meter blinks.
			healthPercentage = health / player.MaxHealth;

			// While alive, the fill gets 0.1 extra so a low value stays visible. For example, 20
			// of 100 health fills 0.3, but the colour is still evaluated at 0.2.
			if (health > 0f)
				HealthMeter.fillAmount = healthPercentage + 0.1f;
			else
				HealthMeter.fillAmount = healthPercentage;

			HealthMeter.color = HealthColors.Evaluate(healthPercentage);

			if (health <= 0f)
			{
				DamageOverlay.gameObject.SetActive(false);
				return;
			}

			if (!hurting)
				return;

			// A running fade is killed so a new hit restarts the flash from alpha 0.8.
			if (damageOverlayTween != null && damageOverlayTween.IsPlaying())
			{
				damageOverlayTween.Kill();
			}

			DamageOverlay.gameObject.SetActive(true);
			var col = DamageOverlay.color;
			col.a = 0.8f;
			DamageOverlay.color = col;

			damageOverlayTween = DamageOverlay.DOFade(0f, 0.5f);
			damageOverlayTween.OnComplete(() => DamageOverlay.gameObject.SetActive(false));
		};

		// GameMenu
		GameMenuButton.onClick.AddListener(() =>
		{
			OpenSubMenu(GameMenuPrefab, true);
			ShowHideables(false);
		});

		MeventDispatcher<Mevent>.Instance.AddListener(this);

		// Animate intro fade
		yield return null;
		// These two yields delay the fade by two frames. Until then the overlay, activated in
		// Awake, covers the scene.
		yield return null;

		var fadeTween = IntroFadeIn.DOFade(0f, 0.5f);
		fadeTween.SetEase(Ease.Linear);
		fadeTween.OnComplete(() => Destroy(IntroFadeIn.gameObject));
	}

	void OnDestroy()
	{
		MeventDispatcher<Mevent>.Instance.RemoveListener(this);
	}

	public void ShowQuickMessage(string message)
	{
		var quickMessage = Instantiate(QuickMessagePrefab);
		quickMessage.GetComponentInChildren<Text>().text = message;
		quickMessage.transform.SetParent(transform.parent, false);
	}

	private float healthPercentage;

	void Update()
	{
		// Below half health the meter toggles every third of a second. Time.time * 3 truncated
		// flips parity, so 1.4 s gives 4 (shown) and 1.5 s gives 4, while 1.7 s gives 5 (hidden).
		if (healthPercentage < 0.5f)
		{
			int time = (int) (Time.time * 3f);
			HealthMeter.enabled = time % 2 == 0;
		}
		else
		{
			HealthMeter.enabled = true;
		}

		// The menu was opened but its object has since been destroyed, so hideables, time scale
		// and the music filter are restored once. The flag is then cleared.
		if (gameMenuWasOpen && gameMenu == null)
		{
			ShowHideables(true);
			gameMenuWasOpen = false;
			Time.timeScale = 1.0f;
			var music = Dependencies.Get<MusicPlayer>();
			music.LowPassFilter = false;
		}

		// Escape opens a menu only when none exists.
		if (Input.GetKeyDown(KeyCode.Escape) && gameMenu == null)
		{
			OpenSubMenu(GameMenuPrefab, true);
			ShowHideables(false);
		}
	}


	void ShowHideables(bool b)
	{
		foreach (var go in HideOnMenu)
		{
			// Inactive entries are skipped. Every active entry must carry an Anim component.
			if (!go.activeSelf) continue;
			go.GetComponent<fenladex.gui.Anim>().StartAnim(b ? fenladex.gui.Anim.InOut.In : fenladex.gui.Anim.InOut.Out);
		}
	}

	GameObject OpenSubMenu(GameObject prefab, bool lowPassAndTimeScale)
	{
		// gameMenu holds one reference, which Update polls to detect when the menu closes.
		gameMenu = Instantiate(prefab);
		gameMenu.GetComponent<RectTransform>().SetParent(transform.parent, false);
		gameMenuWasOpen = true;

		if (lowPassAndTimeScale)
		{
			// timeScale 0 pauses the game until Update sees the menu destroyed.
			Time.timeScale = 0f;
			var music = Dependencies.Get<MusicPlayer>();
			music.LowPassFilter = true;
		}

		return gameMenu;
	}


	IEnumerator GameOver()
	{
		// WaitForSeconds uses scaled time, so the game-over screen appears 2 game seconds after
		// PlayerKilled.
		yield return new WaitForSeconds(2f);
		var go = Instantiate(GameOverPrefab);
		go.GetComponent<RectTransform>().SetParent(transform.parent, false);
	}


	public void OnMevent(Mevent mevent)
	{
		switch (mevent.Type)
		{
			case Mevent.MeventType.AllPickupsCollected:
				ShowQuickMessage(Localization.Get("all_pickups_collected"));
				break;

			case Mevent.MeventType.PickupZoneActivated:
				ShowHideables(false);
				break;

			case Mevent.MeventType.LevelComplete:
				var go = Instantiate(LevelCompletePrefab);
				go.transform.SetParent(transform.parent, false);
				// The panel reads this event in its Start, which runs after this assignment.
				go.GetComponent<LevelCompletePanel>().LevelCompleteMevent = mevent;
				break;

			case Mevent.MeventType.PlayerKilled:
				ShowHideables(false);
				StartCoroutine(GameOver());
				break;
				
		}
	}
}
