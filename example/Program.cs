// The start of the game: it does the host's part for the engine stand-in in stubs/. It builds each scene
// as the editor's scene would hold it (blank art), runs the frames, and takes typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program {
	/// <summary>
	/// Every simulated frame advances by this step, so wait 0.5 runs about 30 frames; the game time
	/// of a frame is this step times Time.timeScale.
	/// </summary>
	const float FrameTime = 1 / 60f;
	const string Usage = "usage: swipe X1 Y1 X2 Y2 | click X Y | key Escape|G | wait SECONDS  (screen pixels, 640x1136, origin bottom left)";

	public static void Main(string[] args) {
		// The first argument names the starting scene, level-1 when none is given; after that
		// every input line is one command, and the end of input ends the program.
		Console.WriteLine(Start(args.Length > 0 ? args[0] : "level-1"));
		for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Run(line));
	}

	public static string Start(string scene) {
		// Scene indexes: level-1 to level-9 are 0 to 8, endless is 9, and mainMenu to mainMenu4
		// are 10 to 13. So Application.LoadLevel(9) loads endless, and loadedLevel gives the index
		// back.
		Host.buildOrder = Enumerable.Range(1, 9).Select(i => "level-" + i)
			.Concat(new[] { "endless", "mainMenu", "mainMenu2", "mainMenu3", "mainMenu4" }).ToArray();
		// Host.Load calls Build with the scene name after it has destroyed the previous scene's
		// root objects that are not kept.
		Host.sceneBuilder = Build;
		// Time.timeScale is static and multiplies every frame's deltaTime; at 0, frames would pass
		// with no game time.
		Time.timeScale = 1;
		// LoadLevel only records the name. The first frame builds the scene at its end and sends
		// Awake and OnEnable, and the second frame sends Start and Update, so the first status
		// already shows the scripts running.
		Application.LoadLevel(scene);
		Host.Frame(FrameTime);
		Host.Frame(FrameTime);
		return Status();
	}

	public static string Run(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Each word after the command is read as an invariant-culture float, and a word that is
		// not a number becomes NaN. For "key Escape" that gives one NaN, which the key case never
		// looks at.
		var n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
		bool numbers = n.All(f => !float.IsNaN(f));
		// A blank line, whose first word is null, falls to default. So does a command that fails
		// its when guard through a wrong argument count or a non-number.
		switch (words.FirstOrDefault()) {
			case "swipe" when n.Length == 4 && numbers:
				// Each Mouse call takes one frame, and the input sets are cleared after every
				// frame. A swipe is therefore a press at its start point, followed by a release at
				// its end point in the next frame.
				Mouse(n[0], n[1], Input.down);
				Mouse(n[2], n[3], Input.up);
				break;
			case "click" when n.Length == 2 && numbers:
				Mouse(n[0], n[1], Input.down);
				Mouse(n[0], n[1], Input.up);
				break;
			// Key names are matched ignoring case, so escape and g both work; Enum.TryParse also
			// accepts numeric text.
			case "key" when words.Length == 2 && Enum.TryParse(words[1], true, out KeyCode key):
				Input.down.Add(key);
				Host.Frame(FrameTime);
				Input.up.Add(key);
				Host.Frame(FrameTime);
				break;
			case "wait" when n.Length == 1 && numbers:
				// Frames step by FrameTime until the seconds are covered, so zero or negative
				// seconds run no frame.
				for (float t = 0; t < n[0]; t += FrameTime) Host.Frame(FrameTime);
				break;
			default:
				return Usage;
		}
		return Status();
	}

	/// <summary>
	/// With Mouse0 down, the frame raycasts from the main camera through this point and sends
	/// OnMouseDown to the object it hits.
	/// </summary>
	static void Mouse(float x, float y, HashSet<KeyCode> keys) {
		Input.mousePosition = new Vector3(x, y, 0);
		keys.Add(KeyCode.Mouse0);
		Host.Frame(FrameTime);
	}

	// One status line, then each object on the screen with its screen point and text.
	static string Status() {
		var s = new StringBuilder(string.Format(CultureInfo.InvariantCulture,
			"[{0}] points {1}, balls left {2}, cans on screen {3}, force balls {4}, paused {5}, ended {6}, time scale {7}",
			Application.loadedLevelName, ScoreDisplayer.pointsGainedCount, ScoreDisplayer.ballsLeftCount, GameController.OnScreenCansCount,
			GameController.ForceBallCount, GameController.GamePaused, GameController.GameEnded, Time.timeScale));
		// Cameras are kept in the order they were made, so the main camera is tried before the UI
		// camera.
		var cameras = Host.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).Where(c => c).ToList();
		foreach (var g in Host.objects.Where(g => g.activeInHierarchy && g.transform.localScale.magnitude > 0.001f)) {
			var text = g.GetComponent<TextMesh>();
			// Sees needs the point on screen and 0 to 100 units ahead. A button at z -20 is 4
			// units behind the main camera at -16 but 10 ahead of the UI camera at -30, so only
			// the UI camera places it.
			var camera = cameras.FirstOrDefault(c => c.Sees(g.transform.position));
			if (!camera || !(g.collider || g.renderer || text)) continue;
			// For the Pause button at (1.1, 2.2, -20) and the UI camera with size 2.5, the view is
			// 5 high and 2.817 wide. That gives x (1.1 / 2.817 + 0.5) × 640 ≈ 570 and y (2.2 / 5 +
			// 0.5) × 1136 ≈ 1068, the point to give click.
			Vector3 p = camera.WorldToScreenPoint(g.transform.position);
			s.Append($"\n  {g.name} at {p.x:0} {p.y:0}" + (text ? $" \"{text.text}\"" : ""));
		}
		return s.ToString();
	}

	static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
	static readonly Vector3 One = V(1, 1, 1);

	/// <summary>
	/// The parent is set before localPosition because a child's world position is its parent's
	/// position plus localPosition. Objects made during a build are not woken yet, so callers can
	/// fill in fields before any Awake runs.
	/// </summary>
	static GameObject Make(string name, GameObject parent, Vector3 at, Vector3 scale, params Type[] parts) {
		var g = new GameObject(name);
		if (parent) g.transform.parent = parent.transform;
		g.transform.localPosition = at;
		g.transform.localScale = scale;
		foreach (var t in parts) g.AddComponent(t);
		return g;
	}

	static T Get<T>(GameObject g) where T : Component => g.GetComponent<T>();

	// Buttons and UI texts stand at z -20, behind the main camera and in front of the UI camera.
	static GameObject Button(string name, GameObject parent, float x, float y) =>
		Make(name, parent, V(x, y, -20), V(0.6f, 0.4f, 1), typeof(Collider));

	static TextMesh Text(string name, GameObject parent, Vector3 at) =>
		Make(name, parent, at, One, typeof(TextMesh)).GetComponent<TextMesh>();

	static GameObject Inactive(GameObject g) { g.SetActive(false); return g; }

	/// <summary>
	/// Prefabs stand inactive at the root, so they neither update nor show; Instantiate makes its
	/// copies active.
	/// </summary>
	static GameObject Prefab(string name) => Inactive(Make(name, null, V(0, 0, 0), V(0.5f, 0.5f, 0.5f), typeof(Renderer)));

	static AudioClip Clip(string name) => new AudioClip { name = name };

	/// <summary>
	/// The MainCamera tag lets Camera.main find this camera, so clicks raycast from it. At size 10
	/// and y 5 it sees y -5 to 15, about 11.3 units wide.
	/// </summary>
	static Camera Cameras(float mainY) {
		var main = Make("Main Camera", null, V(0, mainY, -16), One, typeof(Camera));
		main.tag = "MainCamera";
		Get<Camera>(main).orthographicSize = 10;
		var ui = Get<Camera>(Make("UI Camera", null, V(0, 0, -30), One, typeof(Camera)));
		ui.orthographicSize = 2.5f;
		return ui;
	}

	static void Build(string scene) {
		// Every name that starts with mainMenu builds the menu. Level scenes get 6 balls, and any
		// other scene, such as endless, gets 10.
		if (scene.StartsWith("mainMenu")) Menu(); else Game(scene.StartsWith("level-") ? 6 : 10);
	}

	static void Game(int balls) {
		var uiCam = Cameras(5);
		var controller = Get<GameController>(Make("GameController", null, V(0, 0, 0), One, typeof(GameController)));

		var ui = Get<UIControl>(Make("UI", null, V(0, 0, 0), One, typeof(UIControl), typeof(AdsManager)));
		ui.uiCam = uiCam;
		Button("Pause", null, 1.1f, 2.2f);
		// The pause board at x 4 puts its buttons near screen x 1229, past the 640-pixel edge, so
		// Status lists them only once the board is moved. The cards at x -4 and y 6 also start out
		// of view.
		ui.pauseBoard = Make("pauseBoard", null, V(4, 0, 0), One);
		Button("Resume", ui.pauseBoard, 0, 0.6f);
		Button("Restart", ui.pauseBoard, 0, 0);
		Button("Home", ui.pauseBoard, 0, -0.6f);
		ui.finalScoreCard = Make("finalScoreCard", null, V(-4, 0, 0), One);
		ui.currentScoreTextMesh = Text("currentScore", ui.finalScoreCard, V(0, 1, -20));
		ui.bestScoreTextMesh = Text("bestScore", ui.finalScoreCard, V(0, 0.5f, -20));
		Button("Again", ui.finalScoreCard, 0, -0.3f);
		Button("Home", ui.finalScoreCard, 0, -0.9f);
		ui.leveScoreCard = Make("levelScoreCard", null, V(0, 6, 0), One);
		var stars = Make("stars", ui.leveScoreCard, V(0, 1.5f, -20), One, typeof(starDisplayController));
		ui.displaystars = Get<starDisplayController>(stars);
		ui.displaystars.starObjs = new[] { -0.6f, 0, 0.6f }.Select((x, i) => Make("star" + (i + 1), stars, V(x, 0, 0), V(0.4f, 0.4f, 0.4f), typeof(Renderer))).ToArray();
		ui.displaystars.originalScale = new Vector3[3];
		ui.LevelRankStatus = Text("rank", ui.leveScoreCard, V(0, 0.8f, -20));
		Inactive(ui.LevelRankStatus.gameObject);
		ui.ButtonGroup_levelMode = ui.displaystars.ButtonGroup = Make("buttons", ui.leveScoreCard, V(0, -3, 0), One);
		ui.nextButton = Button("Next", ui.ButtonGroup_levelMode, 0.7f, 0);
		Button("Again", ui.ButtonGroup_levelMode, 0, 0);
		Button("Home", ui.ButtonGroup_levelMode, -0.7f, 0);
		// At z -19 the background lies just behind the buttons at -20, as seen from the UI camera
		// at -30. At 3 by 5 it covers that camera's 2.8 by 5 view.
		ui.fullBlackTransBackGround = Inactive(Make("darkBackground", null, V(0, 0, -19), V(3, 5, 1), typeof(Renderer)));
		ui.tutorialObject = Inactive(Make("tutorial", null, V(0, -1.5f, -21), V(2, 1, 1), typeof(Renderer)));

		var score = Make("inGameScore", null, V(0, 13, 0), One, typeof(ScoreDisplayer));
		score.tag = "inGameScore";
		var scoreDisplayer = Get<ScoreDisplayer>(score);
		// ScoreDisplayer.Awake copies ballsOfRound into ballsLeftCount; this works because Awake
		// runs only after the builder returns.
		scoreDisplayer.ballsOfRound = balls;
		scoreDisplayer.ballsLeftTextMesh = Text("ballsLeft", score, V(-3, 0, 0));
		scoreDisplayer.pointsTextMesh = Text("points", score, V(3, 0, 0));

		var message = Make("messageDisplayer", null, V(0, 9, 0), One, typeof(messageDisplayer));
		var displayer = Get<messageDisplayer>(message);
		// The slider starts out of view at x -12, and the tween moves it through the centre to x
		// 12.
		displayer.sliderParent = Make("slider", message, V(-12, 0, 0), One).transform;
		displayer.messageDisplayerTextMesh = Text("message", displayer.sliderParent.gameObject, V(0, 0, 0));
		displayer.messageDisplayerShadowTextMesh = Text("messageShadow", displayer.sliderParent.gameObject, V(0.1f, -0.1f, 0.1f));
		displayer.tweenStartPosition = V(-12, 0, 0);
		displayer.tweenShowPosition = V(0, 0, 0);
		displayer.tweenEndPosition = V(12, 0, 0);
		controller.uiControl = ui;
		// The displayer starts inactive; GameController.Update activates it once showAddedBall is
		// set.
		controller.messageDisplayerObject = Inactive(message);
		controller.ballVelocityTextMesh = Text("ballVelocity", null, V(0, 11, 0));

		var ball = Make("Ball", null, V(0, 1.5f, -10), One, typeof(BallControl), typeof(ballMover), typeof(ballScale),
			typeof(Rigidbody), typeof(Collider), typeof(Renderer), typeof(AudioSource));
		// A disabled collider is left out of raycasts and overlap checks until it is enabled.
		Get<Collider>(ball).enabled = false;
		var control = Get<BallControl>(ball);
		control.xtraPopUp = Prefab("popupExtraBall");
		control.forcePopUp = Prefab("popupForceBall");
		control.effect = new[] { Prefab("hitEffect") };
		control.exPlosionParticle = new[] { Prefab("explosion") };
		control.normalCanTexture = new Texture { name = "can" };
		var mover = control.ballMoveScript = Get<ballMover>(ball);
		mover.speed = 0.6f;
		mover.normalBallMaterial = new Material { name = "ball" };
		mover.forceBallMaterial = new Material { name = "forceBall" };
		mover.Rotar = Make("Rotar", ball, V(0, 0, 0), V(1.2f, 1.2f, 1.2f), typeof(Renderer));
		mover.forceSound = Clip("force");
		mover.ballThrowSound = Clip("throw");
		mover.wallHit = Clip("wallHit");
		Get<ballScale>(ball).ballOriginalScale = 1;
		Get<ballScale>(ball).ballStartPosition = ball.transform.position;

		string[] row = { "can", "canXtra", "canForce", "canExplosive", "can" };
		// Five cans stand at x -4 to 4, y 3, z 10. Seen from the main camera at y 5, the leftmost
		// lands near screen x 93.
		for (int i = 0; i < row.Length; i++) Can(row[i], null, V(-4 + 2 * i, 3, 10));
		// The platform can is a child at local (0, 3, 0), so it stands at world (0, 7, 10).
		Can("canPlatfrom", Make("platfrom", null, V(0, 4, 10), V(2, 0.5f, 2), typeof(Renderer)), V(0, 3, 0));
		Make("floor", null, V(0, 0, 10), V(40, 1, 60), typeof(Collider));
		Make("wallLeft", null, V(-7, 5, 10), V(1, 30, 60), typeof(Collider)).tag = "SideObj";
		Make("wallRight", null, V(7, 5, 10), V(1, 30, 60), typeof(Collider)).tag = "SideObj";
		Make("backWall", null, V(0, 5, 40), V(40, 40, 1), typeof(Collider));
	}

	static void Can(string name, GameObject parent, Vector3 at) {
		var can = Make(name, parent, at, One, typeof(canPointsAdder), typeof(Rigidbody), typeof(Collider), typeof(Renderer));
		can.tag = "Can";
		Get<Renderer>(can).material = new Material { name = name };
		Get<canPointsAdder>(can).canFallDown = Clip("canFall");
	}

	/// <summary>
	/// The menu makes no GameController or ScoreDisplayer, so the counts Status prints here are
	/// whatever those static fields last held.
	/// </summary>
	static void Menu() {
		var ui = Get<UIControl>(Make("UI", null, V(0, 0, 0), One, typeof(UIControl)));
		ui.uiCam = Cameras(0);
		ui.tutorialObject = Inactive(Make("tutorial", null, V(0, -1.5f, -21), V(2, 1, 1), typeof(Renderer)));
		Button("Eng", null, -0.7f, 2);
		Button("Pol", null, 0.7f, 2);
		Button("Home2", null, -0.8f, 1.3f);
		Button("Home3", null, 0, 1.3f);
		Button("Home4", null, 0.8f, 1.3f);
		Make("levelModeLock", null, V(0, 0, -20), V(2, 1, 1), typeof(levelModeLock), typeof(Renderer));
		var music = Make("music", null, V(-2, -6, 0), One, typeof(Audio), typeof(AudioSource), typeof(Collider));
		Get<Audio>(music).shout = Clip("music");
		var sound = Make("sound", null, V(2, -6, 0), One, typeof(Audio2), typeof(AudioSource), typeof(Collider));
		Get<Audio2>(sound).shout = Clip("click");
		var title = Make("title", null, V(0, 5, 0), V(6, 2, 1), typeof(Animation), typeof(slowAnimationSpeed), typeof(Renderer));
		// The state must be registered under this name, because the Animation indexer throws for a
		// name it does not hold.
		Get<Animation>(title).states["titleAnim"] = new AnimationState();
		Get<slowAnimationSpeed>(title).animName = "titleAnim";
		Get<slowAnimationSpeed>(title).speed = 0.5f;
		Make("screenShot", null, V(0, 0, 0), One, typeof(takeScreenShot));
	}
}
