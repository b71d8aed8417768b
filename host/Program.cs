// The start: plays the engine's part. It builds scene "1" as the scripts expect it, runs the
// frame loop at 60 frames a second until Quit and turns the words typed on standard input into
// key and button presses. Blank sprites and silent clips stand in for the art and the sound.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	const int GroundLayer = 8;

	public static void Main() {
		Open();
		var words = new ConcurrentQueue<string>();
		new Thread(() => {
			string line;
			while ((line = System.Console.ReadLine()) != null) words.Enqueue(line.Trim());
		}) { IsBackground = true }.Start();
		var clock = Stopwatch.StartNew();
		for (long frame = 1; !Engine.quit; frame++) {
			while (words.TryDequeue(out var word)) Press(word);
			Engine.Frame();
			var wait = frame * 1000 / Engine.framesPerSecond - clock.ElapsedMilliseconds;
			if (wait > 0) Thread.Sleep((int)wait);
		}
	}

	/// <summary>Registers scene "1" for LoadLevel and builds it.</summary>
	public static void Open() {
		Engine.levels["1"] = BuildScene;
		Engine.Load("1");
	}

	/// <summary>left, right, jump and escape are keys for the next frame; other words press the
	/// button of that name on an active screen (play, exit, restart).</summary>
	public static void Press(string word) {
		if (word is "left" or "right" or "jump" or "escape") Input.down.Add(word == "jump" ? "Jump" : word);
		else GameObject.Find(word)?.GetComponent<Button>()?.onClick();
	}

	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0) {
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();
	static AudioClip Clip(string name, float length = 1) => new AudioClip { name = name, length = length };
	static Sprite Blank() => new Sprite { name = "blank" };

	static Collider2D Box(GameObject g, float width = 1, float height = 1, bool trigger = false) {
		var box = g.AddComponent<Collider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	static void Button(GameObject screen, string word, System.Action press) => Add<Button>(word, screen).onClick = press;

	static void BuildScene() {
		var manager = Make("GameManager");
		var flags = manager.AddComponent<Flags>();
		var mainCamera = Make("Main Camera");
		var witchCamera = Make("Witch Camera");
		flags.cam = Make("Camera shake", mainCamera);
		flags.cam2 = Make("Witch camera shake", witchCamera);
		flags.Gage = Make("Gauge");
		flags.Meat = Make("Meat");
		flags.Meat.AddComponent<SpriteRenderer>().sprite = Blank();
		flags.MeatSpr = new[] { Blank(), Blank(), Blank() };
		var hud = Make("HUD");
		flags.scoretext = Add<Text>("Score", hud);
		flags.HPtext = Add<Text>("HP", hud);
		flags.Combotext = Add<Text>("Combo", hud);
		flags.IntroClip = Clip("intro", 4);
		flags.Intro = Add<AudioSource>("Intro");
		flags.Intro.clip = flags.IntroClip;
		flags.Loop = Add<AudioSource>("Loop");
		flags.Loop.clip = Clip("loop", 30);
		flags.Blackout = Make("Pause");
		flags.Blackout.SetActive(false);
		Button(flags.Blackout, "restart", flags.restart);
		Button(flags.Blackout, "exit", flags.Exit);
		flags.title = Make("Title");
		Button(flags.title, "play", flags.GameStart);
		Button(flags.title, "exit", flags.Exit);
		flags.rogo = Make("Logo");
		foreach (var channel in new[] { "Ch1", "Ch2", "Ch3" }) Add<AudioSource>(channel);

		foreach (var (x, y, width, height) in new[] { (-6f, -2f, 1f, 15f), (6f, -2f, 1f, 15f), (0f, 5f, 13f, 1f) }) Box(Make("Wall", null, x, y), width, height);

		// The block field: the Spawner's object, shown by Open; its blocks stand on the BlockGuard.
		var field = Make("Blocks", null, 0, -8);
		field.SetActive(false);
		var guard = Make("BlockGuard", field, 0, 1);
		guard.layer = GroundLayer;
		Box(guard, 11);
		var particle = Make("Particle");
		particle.SetActive(false);
		particle.transform.localScale = new Vector3(0.3f, 0.3f, 1);
		particle.AddComponent<Rigidbody2D>().mass = 10;
		particle.AddComponent<SpriteRenderer>();
		var effect = particle.AddComponent<Effect>();
		effect.spr = new[] { Blank(), Blank(), Blank() };
		effect.sprlim = 2;
		var spawner = field.AddComponent<Spawner>();
		spawner.Block = new GameObject[3];
		var tags = new[] { "A", "B", "G" };
		for (int i = 0; i < 3; i++) {
			var prefab = spawner.Block[i] = Make("Block " + tags[i]);
			prefab.SetActive(false);
			prefab.tag = tags[i];
			prefab.layer = GroundLayer;
			prefab.AddComponent<Rigidbody2D>();
			Box(prefab);
			prefab.AddComponent<SpriteRenderer>().sprite = Blank();
			var block = prefab.AddComponent<Block>();
			block.GroundMask = 1 << GroundLayer;
			block.SE = Clip("break");
			block.Ch = "Ch1";
			block.Data = particle;
		}

		// The opening moves the hanger before the player's arm carries the ball each frame.
		var open = Add<Open>("Opening");
		// The player hangs from the hanger off screen; its arm is one column to the right.
		var hanger = Make("Hanger", null, -11, 1.5f);
		var player = Make("Player", hanger);
		player.tag = "p";
		Box(player, 1, 1, true);
		var move = player.AddComponent<Move>();
		move.Arm = Make("Arm", player, 1, 0);
		move.ArmCol = Make("ArmCol", player, 1, 0);
		move.ArmCol.tag = "Arm";
		Box(move.ArmCol, 1, 1, true);

		var ball = Make("Boll", null, -10, 1.5f);
		var boll = ball.AddComponent<Boll>();
		boll.SE = Clip("hit");
		boll.Voice = new[] { Clip("ouch 1"), Clip("ouch 2"), Clip("ouch 3") };
		boll.Ch = "Ch2";
		ball.AddComponent<Rigidbody2D>().gravityScale = 0;
		Box(ball, 0.5f, 0.5f).bounciness = 1;

		open.MainCamera = mainCamera;
		open.WitchCamera = witchCamera;
		open.Shutter = Make("Shutter");
		open.Shutter2 = Make("Shutter 2");
		open.Hunger = hanger;
		open.Player = player;
		open.Window2 = Make("Window 2");
		open.Window3 = Make("Window 3", null, 0, 10);
		open.Witch = Make("Witch");
		open.Text = Make("Witch text");
		open.Text.SetActive(false);
		open.Block = field;
		open.Voice = Clip("opening voice", 2);
		open.ROGO1 = Make("Logo 1");
		open.ROGO2 = Make("Logo 2");
		open.ROGO3 = Make("Logo 3");
		foreach (var logo in new[] { open.ROGO1, open.ROGO2, open.ROGO3, open.Window2, open.Witch }) logo.transform.localScale = new Vector3(0, 0, 1);

		// The result board waits off screen to the right.
		var result = Add<ResultScreen>("Result");
		result.Bord = Make("Board", null, 20, 0);
		result.Texts = Make("Result texts", result.Bord);
		result.Texts.SetActive(false);
		result.scoret = Add<Text>("Final score", result.Texts);
		result.Combot = Add<Text>("Max combo", result.Texts);
		result.Blackout = Add<Image>("Fade");
		result.Voice = Clip("result voice", 2);
		result.Block = field;

		var tile = Make("Tile");
		tile.SetActive(false);
		tile.AddComponent<SpriteRenderer>().sprite = Blank();
		var back = Add<Back>("Back");
		back.admin = true;
		back.Tile = tile;
		tile.AddComponent<Back>();
	}
}
