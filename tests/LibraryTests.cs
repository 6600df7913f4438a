/*
 * Drives a game library's animation, timed and input components through the scripted command
 * runner and lookups that GameTest provides. Each test builds objects or finds scene objects by
 * name, moves time forward with commands such as "wait", "frames", "click", "touch" and "mouse",
 * and then checks transforms, alpha, audio and input state.
 */
using System.Linq;
using fenladex.gui;
using fenladex.input;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LibraryTests : GameTest
{
	static void Seconds(float seconds)
	{
		// Formatting with the invariant culture keeps a dot as the decimal separator, so the
		// command text reads the same on any machine locale.
		Do("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	[Fact]
	public void FadeAndSlideRunInAndOutWithTheirOptions()
	{
		var panel = new GameObject("Panel");
		// Keeping the object inactive holds back the components' Unity start-up until their
		// options are set; activating it later starts the run.
		panel.SetActive(false);
		var fade = panel.AddComponent<FadeInOut>();
		fade.AutoAnimOut = fade.DestroyWhenDone = true;
		var slide = panel.AddComponent<SlideInOut>();
		slide.TriggerOnStart = false;
		slide.From = -800;
		int done = 0;
		fade.Done += () => done++;
		panel.SetActive(true);
		Do("frames 1");
		Assert.True(panel.GetComponent<CanvasGroup>().alpha < 0.2f);
		Seconds(0.6f);
		// Done counts each finished animation: 1 after the fade in, then 2 once AutoAnimOut has
		// run the fade out.
		Assert.Equal(1, done);
		Seconds(0.6f);
		Assert.Equal(2, done);
		Assert.Equal(0f, panel.GetComponent<CanvasGroup>().alpha, 2);
		// Unity's overloaded == is true for a destroyed object, so this checks that
		// DestroyWhenDone removed the panel.
		Assert.True(panel == null);

		var other = new GameObject("Other");
		var overridden = other.AddComponent<SlideInOut>();
		overridden.TriggerOnStart = false;
		overridden.AutoAnimOut = true;
		overridden.From = -30;
		var target = new GameObject("Target").AddComponent<SlideInOut>();
		target.TriggerOnStart = false;
		target.From = 50;
		overridden.AnimOutOverride = target;
		// With AnimOutOverride set, the out animation is expected to move the target to its own
		// From of 50 while other stays at -30.
		overridden.StartAnim(Anim.InOut.Out, true);
		Assert.Equal(-30f, other.transform.localPosition.x);
		Seconds(0.6f);
		Assert.Equal(50f, target.transform.localPosition.x, 2);
		Assert.Equal(-30f, other.transform.localPosition.x);
	}

	[Fact]
	public void ImmediateFadeAndSlideStopTheRunningTween()
	{
		var panel = new GameObject("Jumped");
		var fade = panel.AddComponent<FadeInOut>();
		var slide = panel.AddComponent<SlideInOut>();
		fade.TriggerOnStart = slide.TriggerOnStart = false;
		slide.From = -800;
		int done = 0;
		fade.Done += () => done++;
		slide.Done += () => done++;
		fade.StartAnim(Anim.InOut.In);
		slide.StartAnim(Anim.InOut.In);
		Do("frames 2");
		// Restarting each tween with true while the in tween is running must still end at the out
		// values and fire Done once per component, giving 2.
		fade.StartAnim(Anim.InOut.Out, true);
		slide.StartAnim(Anim.InOut.Out, true);
		Seconds(0.6f);
		Assert.Equal(2, done);
		Assert.Equal(0f, panel.GetComponent<CanvasGroup>().alpha);
		Assert.Equal(-800f, panel.transform.localPosition.x);
	}

	[Fact]
	public void SequencerStaggersDirectChildrenAndCloseButtonClosesOnce()
	{
		Do("wait 1", "click MenuButton");
		// Delays are expected to step by 0.2 per direct child: Title 0.2 in, Resume 0.4 out, and
		// the menu root 0.
		Assert.Equal(0.2f, Get<SlideInOut>("Title").Delay, 3);
		Assert.Equal(0.4f, Get<SlideInOut>("Resume").DelayOut, 3);
		Assert.Equal(0f, Get<FadeInOut>("GameMenu(Clone)").Delay);
		Do("frames 12");
		Assert.Equal(-400f, Obj("Title").transform.localPosition.x, 2);
		// Resume is clicked twice and Escape pressed, yet the menu must close only once: it still
		// exists after one frame, is gone a second later, and time scale is back at 1.
		Do("wait 1", "click Resume", "frames 1", "click Resume", "key Escape", "frames 1");
		Assert.NotNull(Obj("GameMenu(Clone)"));
		Do("wait 1");
		Assert.Null(Obj("GameMenu(Clone)"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void CurveAnimatorFollowsItsCurves()
	{
		var obj = new GameObject("Curves");
		obj.AddComponent<Renderer>();
		var curves = obj.AddComponent<CurveAnimator>();
		curves.Movement.Animate = curves.Rotation.Animate = curves.Scale.Animate = curves.Transparency.Animate = true;
		curves.Movement.X = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		curves.Rotation.Y = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0.25f));
		curves.Scale.X = curves.Scale.Y = curves.Scale.Z = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 2));
		curves.Transparency.A = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
		Do("frames 76");
		Assert.Equal(0.25f, obj.transform.localPosition.x, 2);
		// Once looping stops, every curve ends on its last key. The rotation Y curve ends at 0.25,
		// which the test expects as 90 degrees (0.25 × 360).
		curves.Loop = false;
		Do("wait 1");
		Assert.Equal(1f, obj.transform.localPosition.x, 3);
		Assert.Equal(90f, obj.transform.eulerAngles.y, 2);
		Assert.Equal(2f, obj.transform.localScale.z, 3);
		Assert.Equal(0f, obj.GetComponent<Renderer>().material.color.a, 3);
		// Restart returns to the first keys: x is 0, and the transparency curve writes alpha 1
		// over the image's 0.5.
		curves.Restart();
		curves.TransparencyUsesImage = true;
		obj.AddComponent<Image>().color = new Color(1, 1, 1, 0.5f);
		Do("frames 1");
		Assert.Equal(0f, obj.transform.localPosition.x, 3);
		Assert.Equal(1f, obj.GetComponent<Image>().color.a, 3);
	}

	[Fact]
	public void CollisionSoundPlaysAboveThresholdScaledToMax()
	{
		var sound = Get<AudioSource>("Car");
		// A collision of strength 2 must stay silent. Strength 3 plays at volume 0.5, and strength
		// 9 is capped at 1.
		Do("frames 1", "collide 2");
		Assert.False(sound.isPlaying);
		Do("collide 3");
		Assert.True(sound.isPlaying);
		Assert.Equal(0.5f, sound.volume, 3);
		Do("collide 9");
		Assert.Equal(1f, sound.volume, 3);
	}

	[Fact]
	public void DelayedComponentsActAtTheirTime()
	{
		var score = Dependencies.Get<ScoreManager>();
		Assert.Null(Obj("SpawnPoint"));
		Assert.False(score.enabled);
		Seconds(0.6f);
		Assert.True(score.enabled);
		// DelayedEnable is expected to remove itself once it has enabled its target.
		Assert.Null(score.GetComponent<DelayedEnable>());
		Assert.NotNull(Obj("Sparks"));
		Do("pickup", "pickup", "pickup");
		Seconds(0.5f);
		Assert.Null(Obj("Sparks"));
		Seconds(1.4f);
		Assert.NotNull(Obj("QuickMessage(Clone)"));
		Seconds(0.2f);
		Assert.Null(Obj("QuickMessage(Clone)"));
		Dependencies.Get<GenericDialogManager>().AddMessage("x");
		Do("frames 1", "click OK", "frames 1");
		Assert.Null(Obj("Dialog(Clone)"));
	}

	[Fact]
	public void RotatorTurnsAtItsSpeed()
	{
		var start = Obj("Pickup").transform.eulerAngles.y;
		Seconds(0.5f);
		// A turn of 45 degrees in 0.5 seconds means 90 degrees per second, checked to one decimal
		// place.
		Assert.Equal(45f, Obj("Pickup").transform.eulerAngles.y - start, 1);
	}

	[Fact]
	public void TouchInputReportsTouches()
	{
		Scenes.Start(true, false);
		var input = Dependencies.Get<TouchInput>();
		Do("touch 10 10 Began");
		Assert.Equal(TouchPhase.Began, input.Touch.Phase);
		Do("touch 12 10 Ended");
		Assert.Equal(1, input.Touch.StationaryTapCount);
		Do("touch 10 10 Began");
		// The touch is ended at once and cleared on the next frame.
		input.EndAndLaterClearTouches();
		Assert.Equal(TouchPhase.Ended, input.Touch.Phase);
		Do("frames 1");
		Assert.Equal(0, input.TouchCount);
		Do("touch 10 10 Began");
		// While disabled, the input reports no touches, and new touches are ignored.
		input.Enable(false);
		Assert.Equal(0, input.TouchCount);
		Do("touch 10 10 Began");
		Assert.Equal(0, input.TouchCount);
	}

	[Fact]
	public void TouchInputTurnsTheMouseIntoTouches()
	{
		var input = Dependencies.Get<TouchInput>();
		Do("mouse 100 100 down");
		Assert.Equal(TouchPhase.Began, input.Touch.Phase);
		Do("mouse 100 100");
		Assert.Equal(TouchPhase.Stationary, input.Touch.Phase);
		Do("mouse 150 100");
		Assert.Equal(TouchPhase.Moved, input.Touch.Phase);
		Do("mouse 150 100 up");
		Assert.Equal(TouchPhase.Ended, input.Touch.Phase);
		// A drag of 50 pixels does not count as a stationary tap, but the 1 pixel move below does.
		Assert.Equal(0, input.Touch.StationaryTapCount);
		Do("mouse 100 100 down", "mouse 101 100 up");
		Assert.Equal(1, input.Touch.StationaryTapCount);
		Do("frames 1");
		Assert.Equal(0, input.TouchCount);
	}
}
