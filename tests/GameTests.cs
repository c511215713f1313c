// The game's jobs and the rules they rest on, played through the start's own scenes and typed commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in engine is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	// Screen points of the game scene's cans, and one past them on the back wall.
	const string Can = "93 454", Xtra = "206 454", Force = "320 454", Explosive = "434 454", LastCan = "547 454",
		PlatformCan = "320 682", Past = "320 1000";

	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own writer and cleared
	/// PlayerPrefs. Tests search this captured Console output for lines such as "X plays Y" and
	/// "[ad] ...".
	/// </summary>
	readonly StringWriter printed = new StringWriter();
	/// <summary>
	/// Holds the listing returned by the latest Start or Run, so Click must follow the command
	/// whose listing it reads. Example: splitting "  Resume at 320 600" on spaces gives two empty
	/// strings, then "Resume" and "at", so Skip(4).Take(2) yields "320 600".
	/// </summary>
	string screen;

	public GameTests() {
		Console.SetOut(printed);
		PlayerPrefs.DeleteAll();
	}

	void Start(string scene) => screen = Program.Start(scene);

	void Do(params string[] commands) {
		foreach (var c in commands) screen = Program.Run(c);
	}

	// Waits for the ball to be ready, then swipes from low on the screen to the point.
	void Throw(string point) => Do("wait 1", "swipe 320 100 " + point);

	// Clicks the object where the screen listing shows it.
	void Click(string name) =>
		Do("click " + string.Join(" ", screen.Split('\n').First(l => l.StartsWith("  " + name + " at ")).Split(' ').Skip(4).Take(2)));

	/// <summary>
	/// First throws when no object has the name, so a missing object fails the test at this call.
	/// </summary>
	static GameObject Find(string name) => Host.objects.First(g => g.name == name);

	[Fact]
	public void SwipeThrowsTheBallAtThePointUnderTheRelease() {
		Start("endless");
		// The scene starts at time scale 1.5, and the throw drops it to 1. The same pair of values
		// shows a throw did or did not start in the next test.
		Assert.Equal(1.5f, Time.timeScale);
		Throw(Can);
		var mover = Find("Ball").GetComponent<ballMover>();
		Assert.True(mover.isMoving);
		// The release point of Can maps to x = -4 to one decimal place, the same x as the can's
		// start position checked below.
		Assert.Equal(-4, mover.targetPosition.x, 1);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void SwipeOfAtMostPointTwoThrowsNothing() {
		Start("endless");
		// This swipe is too short to throw. The ball stays still and the time scale keeps its
		// pre-throw 1.5.
		Do("wait 1", "swipe 320 369 330 400");
		Assert.False(Find("Ball").GetComponent<ballMover>().isMoving);
		Assert.Equal(1.5f, Time.timeScale);
	}

	[Fact]
	public void FirstHitPushesTheCanShowsTheVelocityAndSpawnsAnEffectAndTheCanScores() {
		Start("endless");
		Throw(Can);
		var can = Find("can");
		Do("wait 1");
		Assert.NotEqual(new Vector3(-4, 3, 10), can.transform.position);
		Assert.Contains("\"Velocity 1.02\"", screen);
		Assert.Contains("hitEffect(Clone)", screen);
		Do("wait 3");
		// A destroyed object converts to false, so this checks that the can was removed within the
		// further 3 seconds.
		Assert.False(can);
		Assert.True(ScoreDisplayer.pointsGainedCount >= 1);
	}

	[Fact]
	public void ExtraCanGivesABall() {
		Start("endless");
		Throw(Xtra);
		Do("wait 2");
		Assert.Contains("message at 320 795 \"Dodatkowy Rzut\"", screen);
		Assert.Contains("popupExtraBall(Clone)", screen);
		Do("wait 1");
		// The round starts at 10 balls. The throw uses one and the extra can gives one back: 10 -
		// 1 + 1 = 10. A plain hit leaves 9, as a later test shows.
		Assert.Equal(10, ScoreDisplayer.ballsLeftCount);
	}

	[Fact]
	public void ForceCanMakesTheNextBallAForceBall() {
		Start("endless");
		Throw(Force);
		Do("wait 2");
		Assert.Equal(1, GameController.ForceBallCount);
		Assert.Contains("message at 320 795 \"Spejson Ball\"", screen);
		Assert.Contains("popupForceBall(Clone)", screen);
		Throw(Can);
		// The force ball is used up by the very next throw, which also shows Rotar and prints the
		// force sound.
		Assert.Equal(0, GameController.ForceBallCount);
		Assert.Contains("Rotar at", screen);
		Assert.Contains("plays force", printed.ToString());
	}

	[Fact]
	public void ExplosiveCanVanishesInAnExplosion() {
		Start("endless");
		Throw(Explosive);
		Do("wait 1");
		Assert.False(Find("CanExplosive").renderer.enabled);
		Assert.DoesNotContain("CanExplosive at", screen);
		Assert.Contains("explosion(Clone)", screen);
		Assert.True(ScoreDisplayer.pointsGainedCount >= 1);
	}

	[Fact]
	public void CanScoresOnceWhenItLeavesTheViewOrLandsOutOfRange() {
		Start("endless");
		// The indices below depend on the order in which the scene adds its tagged cans to
		// Host.objects.
		var cans = Host.objects.Where(g => g.tag == "Can").ToArray();
		// The can goes out of view, back in and out again, yet the count ends at 1. A can scores
		// only once.
		foreach (float y in new[] { 50f, 3f, 50f }) {
			cans[0].transform.position = new Vector3(-4, y, 10);
			Do("wait 0.1");
		}
		Assert.Equal(1, ScoreDisplayer.pointsGainedCount);
		cans[1].transform.position = new Vector3(-2, 0.5f, 10);
		Do("wait 0.1");
		Assert.Equal(2, ScoreDisplayer.pointsGainedCount);
		Assert.Contains("canXtra plays canFall", printed.ToString());
		// This can stays kinematic until it is moved. It then becomes non-kinematic and scores the
		// third point.
		Assert.True(cans[5].rigidbody.isKinematic);
		cans[5].transform.position = new Vector3(0, 0.5f, 10);
		Do("wait 0.1");
		Assert.False(cans[5].rigidbody.isKinematic);
		Assert.Equal(3, ScoreDisplayer.pointsGainedCount);
		cans[4].transform.position = new Vector3(6.2f, 3, 10);
		Do("wait 0.1");
		Assert.True(cans[4].transform.position.y < -90);
	}

	[Fact]
	public void NextBallGrowsInAfterAHitWithOneBallFewer() {
		Start("endless");
		Throw(LastCan);
		Do("wait 3");
		Assert.Equal(9, ScoreDisplayer.ballsLeftCount);
		var next = Host.objects.First(g => g.name.StartsWith("Ball - ") && g.name.EndsWith("(Clone)"));
		// The next ball appears at (0, 1.5, -10) with 9 balls left. The following throw proves
		// that this clone, not the old ball, is the one that moves.
		Assert.Equal(new Vector3(0, 1.5f, -10), next.transform.position);
		Throw(Can);
		Assert.True(next.GetComponent<ballMover>().isMoving);
	}

	[Fact]
	public void EscapeAndThePauseButtonsStopAndRestartTimeAndTheBoardHidesTheInGameScore() {
		Start("endless");
		Assert.Contains("\"Balls 10\"", screen);
		Assert.Contains("\"Points 0\"", screen);
		// The wait lets the pause board settle at the origin before the listing is read. While it
		// is shown, the in-game Balls text is gone.
		Do("key Escape", "wait 1.5");
		Assert.DoesNotContain("Balls", screen);
		Assert.True(GameController.GamePaused);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(Vector3.zero, Find("pauseBoard").transform.position);
		Click("Resume");
		Assert.False(GameController.GamePaused);
		Assert.Equal(1f, Time.timeScale);
		Do("wait 1.5");
		Assert.DoesNotContain("Resume at", screen);
		Click("Pause");
		Assert.True(GameController.GamePaused);
		Assert.Equal(0f, Time.timeScale);
		Do("wait 1.5", "key Escape");
		Assert.False(GameController.GamePaused);
	}

	[Theory]
	[InlineData("mainMenu", "Eng", "mainMenu2")]
	[InlineData("mainMenu2", "Pol", "mainMenu")]
	[InlineData("mainMenu", "Home2", "mainMenu2")]
	[InlineData("mainMenu", "Home3", "mainMenu3")]
	[InlineData("mainMenu", "Home4", "mainMenu4")]
	[InlineData("level-3", "Home", "mainMenu")]
	[InlineData("level-3", "Restart", "level-3")]
	public void ButtonsLoadTheirScenes(string scene, string button, string loaded) {
		Start(scene);
		var ui = Find("UI");
		// Level scenes reach Home and Restart only after Escape and the same wait as the pause
		// test.
		if (scene.StartsWith("level")) Do("key Escape", "wait 1.5");
		Click(button);
		Assert.Equal(loaded, Application.loadedLevelName);
		// ui was taken before the click, so false here shows that loading a scene destroys the old
		// scene's objects.
		Assert.False(ui);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(50)]
	public void EndlessRoundEndShowsTheScoreKeepsTheHigherBestAndAsksForAnAd(int storedBest) {
		PlayerPrefs.SetInt("BestScore", storedBest);
		Start("endless");
		Throw(Can);
		// The loop caps the round at 20 throws past the cans and stops as soon as the game reports
		// an end.
		for (int i = 0; i < 20 && !GameController.GameEnded; i++) {
			Do("wait 2");
			Throw(Past);
		}
		Do("wait 3");
		// The stored best becomes the larger of the two. With 50 stored and fewer points, 50
		// stays; with 0 stored, the points replace it.
		int points = ScoreDisplayer.pointsGainedCount, best = Math.Max(points, storedBest);
		Assert.True(GameController.GameEnded);
		Assert.True(points >= 1);
		Assert.Contains($"currentScore at 320 795 \"{points}\"", screen);
		Assert.Contains($"bestScore at 320 682 \"{best}\"", screen);
		Assert.Equal(best, PlayerPrefs.GetInt("BestScore"));
		Assert.Contains("[ad] an ad was asked for", printed.ToString());
	}

	[Fact]
	public void LevelRunOutWithCansLeftRatesNoStarHidesNextAndEscapeGoesHome() {
		Start("level-1");
		for (int i = 0; i < 20 && !GameController.GameEnded; i++) {
			Throw(Past);
			Do("wait 2");
		}
		Do("wait 4");
		Assert.Contains("rank at 320 750 \"No Star\"", screen);
		Assert.Contains("Again at", screen);
		Assert.DoesNotContain("Next at", screen);
		// A level left with cans standing stores -1 rather than a star count.
		Assert.Equal(-1, PlayerPrefs.GetInt("level-1"));
		Do("key Escape");
		Assert.Equal("mainMenu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(1, 3, "Excellent")]
	[InlineData(2, 2, "Good")]
	[InlineData(4, 1, "Nice")]
	public void ClearedLevelRatesStarsByBallsUsed(int ballsUsed, int stars, string rank) {
		Start("level-2");
		// The counters are set directly so the level counts as cleared without play. Using 1, 2 or
		// 4 balls gives 3, 2 or 1 stars, and that number is stored under the scene name.
		BallControl.ballUsedCount = ballsUsed;
		GameController.OnScreenCansCount = 0;
		Do("wait 5");
		Assert.Contains($"rank at 320 750 \"{rank}\"", screen);
		Assert.Equal(stars, screen.Split('\n').Count(l => l.StartsWith("  star")));
		Assert.Equal(stars, PlayerPrefs.GetInt("level-2"));
		Assert.Contains("Next at", screen);
	}

	[Fact]
	public void NextAfterClearingTheLastLevelGoesToTheFirst() {
		Start("level-9");
		// Six throws clear level-9 and still rank Nice. Next then wraps to level-1.
		foreach (var can in new[] { Xtra, Can, Force, Explosive, LastCan, PlatformCan }) {
			Throw(can);
			Do("wait 3");
		}
		Do("wait 4");
		Assert.Contains("\"Nice\"", screen);
		Click("Next");
		Assert.Equal("level-1", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(7, false)]
	public void TutorialAppearsOnlyWithoutABestScore(int best, bool shown) {
		PlayerPrefs.SetInt("BestScore", best);
		Start("endless");
		Do("wait 1");
		Assert.DoesNotContain("tutorial(Clone)", screen);
		// The tutorial is absent after 1 second and present by 3 seconds, but only when the stored
		// best is 0.
		Do("wait 2");
		Assert.Equal(shown, screen.Contains("tutorial(Clone)"));
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(3, false)]
	public void LevelModeLockGoesOnceABestScoreIsStored(int best, bool locked) {
		PlayerPrefs.SetInt("BestScore", best);
		Start("mainMenu");
		Assert.Equal(locked, screen.Contains("levelModeLock at"));
	}

	[Fact]
	public void MusicButtonTogglesWhereTheSoundButtonRestarts() {
		Start("mainMenu");
		AudioSource music = Find("music").audio, sound = Find("sound").audio;
		Assert.True(music.isPlaying);
		Click("music");
		Assert.False(music.isPlaying);
		Click("music");
		Assert.True(music.isPlaying);
		Click("sound");
		Click("sound");
		Assert.True(sound.isPlaying);
		// Split returns one piece more than the number of matches, so 3 means exactly two click
		// lines, one for each sound press. The music presses print none.
		Assert.Equal(3, printed.ToString().Split("sound plays click").Length);
	}

	[Fact]
	public void TitleAnimationRunsAtItsSetSpeed() {
		Start("mainMenu");
		Assert.Equal(0.5f, Find("title").animation["titleAnim"].speed);
	}

	[Fact]
	public void GSavesScreenshotsNumberedOnFromTheStoredCount() {
		// Old screenshots are deleted so the checks below cannot pass on files from an earlier
		// run.
		foreach (var f in Directory.GetFiles(".", "ScreenShot-*.png")) File.Delete(f);
		Start("mainMenu");
		Do("key G");
		// With PlayerPrefs cleared, the first file is numbered 0. The stored "number" then sets
		// the next file's suffix.
		Assert.True(File.Exists("ScreenShot-640X1136-0.png"));
		int taken = PlayerPrefs.GetInt("number");
		Assert.True(taken > 0);
		Do("key G");
		Assert.True(File.Exists($"ScreenShot-640X1136-{taken}.png"));
	}
}
