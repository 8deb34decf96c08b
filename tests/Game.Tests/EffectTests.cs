/*
 * Drives small self-running scene scripts frame by frame through EngineLoop.Frame and checks their
 * transforms, sprite names and results against fixed timings. Each test builds its script with
 * SceneBuilder, sets public fields before the first frame, then steps time in fixed increments so
 * values can be compared exactly. The assembly attribute turns off parallel test runs, so tests
 * that change static state such as Time.timeScale or Global never overlap. Frames steps a count of
 * frames at the host's frame length unless another step is given.
 */
using System.Collections.Generic;
using System.IO;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The small self-running scripts: arrows, frame animations, window frames, pointers, scroll bars,
// the viewport camera and the URL fallback.
public class EffectTests
{
	/// <summary>
	/// xUnit builds a new EffectTests instance for each fact, so each test gets its own Host.
	/// </summary>
	readonly Host host = new Host();

	/// <summary>
	/// Steps n frames of dt seconds each; with n of zero nothing runs.
	/// </summary>
	static void Frames(int n, float dt = Host.FrameLength)
	{
		for (int i = 0; i < n; i++) EngineLoop.Frame(dt);
	}

	[Fact]
	public void ArrowMovesByItsOffsetAtItsSpeedAndJumpsBack()
	{
		AFArrowTween arrow = SceneBuilder.Build<AFArrowTween>();
		arrow.up = 10;
		float highest = 0;
		// Fifteen frames of 0.1 s cover 1.5 s: after the second frame (0.2 s) the arrow sits at 6,
		// it never reaches the full offset of 10, and after the last frame it is back at 5.
		for (int i = 0; i < 15; i++)
		{
			EngineLoop.Frame(0.1f);
			highest = Mathf.Max(highest, arrow.transform.localPosition.y);
			if (i == 1) Assert.Equal(6f, arrow.transform.localPosition.y, 3);
		}
		Assert.True(highest < 10f);
		Assert.Equal(5f, arrow.transform.localPosition.y, 3);
	}

	[Fact]
	public void ZhanShenTitleAlternatesEveryFifthOfASecond()
	{
		ZhanShenTitle title = SceneBuilder.Build<ZhanShenTitle>();
		List<string> seen = new List<string>();
		// Six frames of 0.1 s: the first sample is still null, then the name changes every 0.2 s,
		// so each sprite name shows for two samples in a row.
		for (int i = 0; i < 6; i++)
		{
			EngineLoop.Frame(0.1f);
			seen.Add(title.Title.spriteName);
		}
		Assert.Equal(new[] { null, "zhanshen2", "zhanshen2", "zhanshen1", "zhanshen1", "zhanshen2" }, seen);
	}

	[Fact]
	public void FrameIsLaidOutAroundItsSize()
	{
		bg frame = SceneBuilder.Build<bg>();
		// With a 300 by 200 frame and corner scales of 40, 40 and 30, one frame lays it out: the
		// left edge is 140 tall, the bottom edge 250 wide, the bottom-right corner at (300, -200),
		// the close button at (296, -6) and the background 300 by 190, moved down by 10.
		frame.width = 300;
		frame.height = 200;
		frame.LTSprite.transform.localScale = new Vector3(40, 40, 1);
		frame.LBSprite.transform.localScale = new Vector3(40, 40, 1);
		frame.RBSprite.transform.localScale = new Vector3(30, 30, 1);
		Frames(1);
		Assert.Equal(140f, frame.LSprite.transform.localScale.y);
		Assert.Equal(new Vector3(300, -200, 0), frame.RBSprite.transform.localPosition);
		Assert.Equal(250f, frame.BSprite.transform.localScale.x);
		Assert.Equal(new Vector3(296, -6, 0), frame.Close.transform.localPosition);
		Assert.Equal(new Vector3(300, 190, 1), frame.bgSprite.transform.localScale);
		Assert.Equal(new Vector3(0, -10, 0), frame.bgSprite.transform.localPosition);
	}

	[Fact]
	public void EffectStepsItsFramesAndWrapsAfterTheLast()
	{
		TipsEffectUV effect = SceneBuilder.Build<TipsEffectUV>();
		// With a count of 2 the names run fx0, fx1, fx2 and back to fx0, so the index covers 0
		// through the count inclusive before wrapping; each 0.1 s frame is one step at speed 0.1.
		effect.mCount = 2;
		effect.mHead = "fx";
		effect.mSpeed = 0.1f;
		List<string> seen = new List<string>();
		for (int i = 0; i < 4; i++)
		{
			EngineLoop.Frame(0.1f);
			seen.Add(effect.mEffectSprite.spriteName);
		}
		Assert.Equal(new[] { "fx0", "fx1", "fx2", "fx0" }, seen);
	}

	[Fact]
	public void PointerLoopsToItsOffsetAndStopsWhenDisabled()
	{
		TaskTipsController tips = SceneBuilder.Build<TaskTipsController>();
		tips.mLoopMoveBack = true;
		tips.mOffsetX = 80;
		Transform hand = tips.mTarget.transform;
		// The ranges allow for the host frame length: after 12 frames the hand is partway along
		// the 80 offset, and after 15 more it is near the start again.
		Frames(12);
		float x = hand.localPosition.x;
		Assert.InRange(x, 20f, 60f);
		Frames(15);
		Assert.InRange(hand.localPosition.x, 0f, 30f);
		// Once the object is inactive the hand keeps the position it had, frame after frame.
		tips.gameObject.SetActive(false);
		float stopped = hand.localPosition.x;
		Frames(10);
		Assert.Equal(stopped, hand.localPosition.x);
	}

	[Fact]
	public void PointerPingPongsWithoutLoopBack()
	{
		TaskTipsController tips = SceneBuilder.Build<TaskTipsController>();
		tips.mOffsetY = 60;
		Transform hand = tips.mTarget.transform;
		// Without loop-back the hand reaches the 60 offset after 16 frames and is back at 0 after
		// 15 more, rounded to whole units.
		Frames(16);
		Assert.Equal(60f, hand.localPosition.y, 0);
		Frames(15);
		Assert.Equal(0f, hand.localPosition.y, 0);
	}

	[Fact]
	public void UrlsAreTriedInTurnUntilOneAnswers()
	{
		string dir = Path.Combine(Application.persistentDataPath, "urls");
		Directory.CreateDirectory(dir);
		// Both URLs point into persistentDataPath: one file exists, the other is never written.
		File.WriteAllText(Path.Combine(dir, "ok.txt"), "answer");
		string missing = "file://" + Path.Combine(dir, "missing.txt");
		string ok = "file://" + Path.Combine(dir, "ok.txt");
		MonoBehaviour runner = SceneBuilder.Build<ZengSong>();
		string answer = null;
		List<WWW> failed = null;
		// The missing URL comes first, so the answer can only come from the second; the failure
		// callback must not be called.
		new TryAllUrls(runner, new[] { missing, ok }, null, w => answer = w.text, f => failed = f).Connect();
		Frames(3);
		Assert.Equal("answer", answer);
		Assert.Null(failed);

		// With two missing URLs the failure callback gets a list of both failed requests and the
		// success callback never runs, so the answer stays from the first call.
		new TryAllUrls(runner, new[] { missing, missing }, null, w => answer = "wrong", f => failed = f).Connect();
		Frames(3);
		Assert.Equal(2, failed.Count);
		Assert.Equal("answer", answer);
	}

	[Fact]
	public void ScrollScriptsFixTheirBar()
	{
		UIScrollBar daily = SceneBuilder.Build<UIScrollBar>();
		daily.gameObject.AddComponent<EveryDayScroll>();
		UIScrollBar gifts = SceneBuilder.Build<UIScrollBar>();
		gifts.gameObject.AddComponent<JYScroll>();
		// Each script sets its own bar on the first frame: 0.125 for EveryDayScroll and 0.1071 for
		// JYScroll, both flag the bar as changed, and the daily bar's foreground is scaled to 60
		// by 60.
		Frames(1);
		Assert.Equal(0.125f, daily.barSize);
		Assert.Equal(0.1071f, gifts.barSize);
		Assert.True(daily.Velvovan_IsChange && gifts.Velvovan_IsChange);
		Assert.Equal(new Vector3(60, 60, 1), daily.foreground.transform.localScale);
	}

	[Fact]
	public void ViewportFitsItsCameraBetweenItsMarkers()
	{
		UIViewport viewport = SceneBuilder.Build<UIViewport>();
		viewport.gameObject.AddComponent<Camera>();
		// Markers at (-100, 100) and (100, -60) with fullSize 2: the camera rect takes its x from
		// the top-left marker's screen x and its y from the bottom-right marker's screen y, each
		// divided by the screen size, and its height from their screen gap.
		viewport.fullSize = 2;
		viewport.topLeft.position = new Vector3(-100, 100, 0);
		viewport.bottomRight.position = new Vector3(100, -60, 0);
		Frames(1);
		Vector3 v0 = viewport.sourceCamera.WorldToScreenPoint(viewport.topLeft.position);
		Vector3 v1 = viewport.sourceCamera.WorldToScreenPoint(viewport.bottomRight.position);
		Rect rect = viewport.GetComponent<Camera>().rect;
		Assert.Equal(v0.x / Screen.width, rect.x, 4);
		Assert.Equal(v1.y / Screen.height, rect.y, 4);
		Assert.Equal((v0.y - v1.y) / Screen.height, rect.height, 4);
		// The orthographic size is fullSize times the rect height, hence 2 here.
		Assert.Equal(2 * rect.height, viewport.GetComponent<Camera>().orthographicSize, 4);
	}
}
