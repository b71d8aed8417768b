using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job through scene "1" as the start builds it, pressing keys and buttons as the start does.</summary>
public class GameTests {
	/// <summary>
	/// AudioSource.Play and every change of a Text print a line here; Count reads them back.
	/// </summary>
	readonly StringWriter screen = new StringWriter();
	readonly Open open;
	readonly GameObject field;

	public GameTests() {
		Time.timeScale = 1;
		Engine.quit = false;
		Console.SetOut(screen);
		Program.Open();
		open = GameObject.Find("Opening").GetComponent<Open>();
		field = open.Block;
		Run(1);
	}

	static void Run(int frames) {
		for (int i = 0; i < frames; i++) Engine.Frame();
	}

	/// <summary>
	/// Input.down is cleared at the end of each frame, so a pressed key only counts for the frame
	/// run right after it.
	/// </summary>
	static void Press(string word) {
		Program.Press(word);
		Engine.Frame();
	}

	static GameObject Find(string name) => GameObject.Find(name);
	/// <summary>
	/// Destroyed objects leave the hierarchy at the end of a frame and inactive ones are filtered
	/// here, so only blocks on a shown field count.
	/// </summary>
	static Block[] Blocks() => Engine.All().Select(g => g.GetComponent<Block>()).Where(b => b != null && b.gameObject.activeInHierarchy).ToArray();
	/// <summary>
	/// Single throws unless exactly one block sits on that exact point, so the block must have
	/// settled on whole coordinates.
	/// </summary>
	static Block At(float x, float y) => Blocks().Single(b => b.transform.position.x == x && b.transform.position.y == y);
	int Count(string line) => screen.ToString().Split('\n').Count(l => l.Trim() == line);

	/// <summary>Presses play and runs the opening to its end.</summary>
	static void Begin() {
		Press("play");
		for (int i = 0; !Flags.Begin && i < 2000; i++) Run(1);
	}

	/// <summary>Waits for the arm to catch the ball.</summary>
	static void Catch() {
		for (int i = 0; i < 300 && !Flags.Bollset; i++) Run(1);
		Assert.True(Flags.Bollset);
	}

	/// <summary>Shows the block field without the opening and lets its blocks start.</summary>
	void ShowField() {
		field.SetActive(true);
		// The field was inactive, so its behaviours get Start only now.
		Run(3);
	}

	[Fact]
	public void ExitQuitsAndPlayHidesTheTitleThenStartsTheMusic() {
		// Find takes the first active object named exit; the pause screen's one sits under an
		// inactive parent, so this presses the title's, with no frame run.
		Program.Press("exit");
		Assert.True(Engine.quit);
		Press("play");
		Assert.Null(Find("Title"));
		Assert.Null(Find("Logo"));
		Run(8);
		Assert.Equal(0, Count("Intro plays intro"));
		Run(1);
		Assert.Equal(1, Count("Intro plays intro"));
		Run(238);
		// The loop is expected 239 to 240 frames after the intro starts, the 4 seconds given to
		// the intro clip.
		Assert.Equal(0, Count("Loop plays loop"));
		Run(2);
		Assert.Equal(1, Count("Loop plays loop"));
	}

	[Fact]
	public void OpeningBringsThePlayerShowsTheFieldAndBegins() {
		Press("play");
		int shown = 0, frames = 1;
		for (; !Flags.Begin; frames++) {
			Engine.Frame();
			if (shown == 0 && field.activeInHierarchy) shown = frames;
		}
		// 23 seconds is 1380 frames; two frames of slack allow for where the counting starts.
		Assert.InRange(shown, 23 * Engine.framesPerSecond, 23 * Engine.framesPerSecond + 2);
		Assert.InRange(frames, 25 * Engine.framesPerSecond, 25 * Engine.framesPerSecond + 2);
		Assert.Equal(1, Count("Ch3 plays opening voice"));
		Assert.Null(open.Player.transform.parent);
		Assert.Equal(0, open.Player.transform.position.x);
		Assert.True(open.Shutter.transform.localPosition.y > 19);
		Assert.True(Flags.PauseSet);
		Assert.False(open.enabled);
	}

	[Fact]
	public void BackgroundTilesPulseOverHalfACircle() {
		var tiles = Engine.All().Where(g => g.name == "Tile" && g.activeInHierarchy).Select(g => g.GetComponent<Back>()).ToArray();
		// 1260 active copies of Tile are expected, 21 times 60.
		Assert.Equal(21 * 60, tiles.Length);
		while (tiles[0].FrameCount < 45) Run(1);
		Assert.Equal(1, tiles[0].transform.localScale.x, 3);
		Run(90);
		Assert.Equal(-1, tiles[0].transform.localScale.y, 3);
	}

	[Fact]
	public void BoardHasNoBlockOfTheSameTagAsItsLeftOrLowerNeighbour() {
		ShowField();
		var tags = Blocks().ToDictionary(b => (b.transform.position.x, b.transform.position.y), b => b.gameObject.tag);
		// Eleven columns, x from -5 to 5, by five rows, y from -6 to -2, make 55.
		Assert.Equal(55, tags.Count);
		foreach (var ((x, y), tag) in tags) {
			Assert.InRange(x, -5, 5);
			Assert.InRange(y, -6, -2);
			// Off the board GetValueOrDefault gives null, which equals no tag, so edge blocks
			// pass.
			Assert.NotEqual(tag, tags.GetValueOrDefault((x - 1, y)));
			Assert.NotEqual(tag, tags.GetValueOrDefault((x, y - 1)));
		}
	}

	[Fact]
	public void PlayerMovesAndLetsTheBallGoOnlyAfterTheOpening() {
		var player = open.Player.transform;
		var ball = Find("Boll").GetComponent<Rigidbody2D>();
		Press("play");
		// Still inside the opening: the ball is expected to stay caught and kinematic whatever is
		// pressed.
		Run(100);
		Press("jump");
		Press("right");
		Assert.True(Flags.Bollset);
		Assert.True(ball.isKinematic);
		Begin();
		// The player stands at x 0 after the opening; seven presses reach only -5, so it is
		// expected to stop there, with the ball one column to its right.
		for (int i = 0; i < 7; i++) Press("left");
		Assert.Equal(-5, player.position.x);
		Assert.Equal(-4, ball.transform.position.x);
		Press("right");
		Assert.Equal(-4, player.position.x);
		Press("jump");
		Assert.False(Flags.Bollset);
		Assert.False(ball.isKinematic);
		Assert.Equal(-7.5f, ball.velocity.y);
		Press("left");
		Assert.Equal(-3, ball.transform.position.x);
	}

	[Fact]
	public void BallBreaksEveryOtherHitIsCaughtAndHurtsThePlayer() {
		var ball = Find("Boll").GetComponent<Rigidbody2D>();
		Begin();
		var first = At(1, -2);
		Press("jump");
		while (ball.velocity.y < 0) Run(1);
		Assert.True(first.Broken);
		Assert.Equal(15 * Flags.Rank, ball.velocity.y, 3);
		Catch();
		var top = Blocks().Where(b => b.transform.position.x == 1).OrderBy(b => b.transform.position.y).Last();
		Flags.Combo = 5;
		Flags.ComboGage = 300;
		Press("jump");
		Run(10);
		Press("right");
		while (ball.velocity.y < 0) Run(1);
		Run(1);
		Assert.True(top != null || top.Died);
		Assert.Equal(0, ball.GetComponent<Boll>().bound);
		for (int i = 0; i < 200 && Flags.HP == 5; i++) Run(1);
		Assert.Equal(4, Flags.HP);
		Assert.Equal(0, Flags.Combo);
		Assert.Equal(1, Count("Ch2 plays hit"));
	}

	[Fact]
	public void ThreeSettledBlocksInARowBurstAndScoreTheCombo() {
		ShowField();
		var row = new[] { At(-5, -6), At(-4, -6), At(-3, -6) };
		// M is none of the spawned tags A, B and G, so only these three match each other.
		foreach (var b in row) b.gameObject.tag = "M";
		Run(25);
		Assert.All(row, b => Assert.True(b == null));
		Assert.Equal(6, Flags.Score);
		Assert.Equal(3, Flags.Combo);
		Assert.InRange(Flags.ComboGage, 290, 300);
		Assert.Equal(3, Count("Ch1 plays break"));
	}

	[Fact]
	public void RowWinsOverColumnAndMatchingWaitsForEveryColumn() {
		ShowField();
		// A broken block on column -5 is expected to hold matching back on every column until it
		// settles.
		At(-5, -6).Broken = true;
		Run(1);
		var column = new[] { At(5, -6), At(5, -5), At(5, -4) };
		foreach (var b in column) b.gameObject.tag = "M";
		Run(2);
		Assert.Equal(0, Flags.Down[11]);
		Assert.False(column[1].Died);
		Run(60);
		Assert.All(column, b => Assert.True(b == null));
		// A plus shape centred on (0, -5): the row of three is expected to burst and the two
		// column ends to stay.
		var cross = new[] { At(0, -5), At(-1, -5), At(1, -5), At(0, -6), At(0, -4) };
		foreach (var b in cross) b.gameObject.tag = "M";
		for (int i = 0; i < 300 && cross[0] != null; i++) Run(1);
		Run(2);
		Assert.True(cross[1] == null && cross[2] == null);
		Assert.True(cross[3] != null && cross[4] != null);
	}

	[Fact]
	public void CrushedBlocksAreRefilledInTheirColumnAfterTheDelay() {
		ShowField();
		At(0, -2).Broken = true;
		At(0, -3).Broken = true;
		// After 11 frames column 0 holds three blocks; the 12th frame adds the two new ones, which
		// take up to 50 more frames to reach y -6 to -2.
		Run(11);
		Assert.Equal(3, Blocks().Count(b => b.transform.position.x == 0));
		Run(1);
		Assert.Equal(5, Blocks().Count(b => b.transform.position.x == 0));
		Run(50);
		Assert.Equal(new float[] { -6, -5, -4, -3, -2 }, Blocks().Where(b => b.transform.position.x == 0).Select(b => b.transform.position.y).OrderBy(y => y));
	}

	[Fact]
	public void HudShowsTheFiguresAndTheGaugeDropsTheCombo() {
		var flags = Find("GameManager").GetComponent<Flags>();
		Flags.Score = 12;
		Flags.HP = 2;
		Flags.Combo = 250;
		Flags.ComboGage = 2;
		Run(1);
		Assert.Equal(new[] { "12", "2", "250" }, new[] { flags.scoretext.text, flags.HPtext.text, flags.Combotext.text });
		// Rank is expected to be 1.5 at combo 250, 1 at 100 and 0.5 once the gauge of 2 has run
		// down and Combo is 0.
		Assert.Equal(1.5f, Flags.Rank);
		Assert.Same(flags.MeatSpr[1], flags.Meat.GetComponent<SpriteRenderer>().sprite);
		Flags.Combo = 100;
		Run(1);
		Assert.Equal(1, Flags.Rank);
		Run(2);
		Assert.Equal("0", flags.Combotext.text);
		Assert.Equal(0.5f, Flags.Rank);
		Assert.Equal(0, flags.Gage.transform.localScale.x);
	}

	[Fact]
	public void EscapePausesOnlyAfterTheOpeningAndResumes() {
		var pause = Find("GameManager").GetComponent<Flags>().Blackout;
		Press("play");
		Press("escape");
		Assert.False(pause.activeInHierarchy);
		Begin();
		var block = Blocks()[0];
		Press("escape");
		Assert.True(pause.activeInHierarchy);
		// A time scale of 0 skips FixedUpdate and the physics step in Engine.Frame; Update still
		// runs, so escape can be read again.
		Assert.Equal(0, Time.timeScale);
		Assert.False(block.enabled);
		Assert.False(open.Player.GetComponent<Move>().enabled);
		Press("escape");
		Assert.False(pause.activeInHierarchy);
		Assert.Equal(1, Time.timeScale);
		Assert.True(block.enabled);
	}

	[Fact]
	public void GameOverBreaksTheBoardAndTheResultCountsUpThenReloads() {
		var result = Find("Result").GetComponent<ResultScreen>();
		ShowField();
		Flags.Score = 50;
		// Two frames are expected to clear the board, the ball and the field.
		Flags.HP = 0;
		Run(2);
		Assert.Empty(Blocks());
		Assert.Null(Find("Boll"));
		Assert.False(field.activeInHierarchy);
		while (!result.Texts.activeInHierarchy) Run(1);
		Run(22);
		// 22 frames into the count-up the score shows a partial value; jump is expected to show
		// the final 50.
		Assert.InRange(int.Parse(result.scoret.text), 1, 49);
		Press("jump");
		Assert.Equal("50", result.scoret.text);
		Assert.Equal("0", result.Combot.text);
		Press("jump");
		for (int i = 0; i < 200 && result != null; i++) Run(1);
		Run(1);
		Assert.NotNull(Find("Title"));
		Assert.False(Flags.Ressult);
		Assert.Equal(5, Flags.HP);
	}

	[Fact]
	public void RestartResumesAndReloadsTheSceneWithFreshFigures() {
		Begin();
		foreach (var x in new[] { -5, -4, -3 }) At(x, -6).gameObject.tag = "M";
		Run(25);
		Assert.Equal(3, Flags.MaxCombo);
		Flags.HP = 3;
		Press("escape");
		Press("restart");
		Run(1);
		Assert.Equal(1, Time.timeScale);
		Assert.NotNull(Find("Title"));
		Assert.Equal((5, 0, 0, 0f), (Flags.HP, Flags.Score, Flags.Combo, Flags.MaxCombo));
	}

	[Fact]
	public void ParticleStepsThroughItsSpritesThenShrinksAway() {
		var data = open.Block.GetComponent<Spawner>().Block[0].GetComponent<Block>().Data;
		var effect = UnityEngine.Object.Instantiate(data, new Vector3(), Quaternion.identity).GetComponent<Effect>();
		var renderer = effect.GetComponent<SpriteRenderer>();
		var shown = new List<Sprite>();
		for (int i = 0; i < 60 && effect != null; i++) {
			Run(1);
			if (effect != null && renderer.sprite != shown.LastOrDefault()) shown.Add(renderer.sprite);
		}
		Assert.True(effect == null);
		// effect == null holds once destroyed, yet the reference still reads spr, the array
		// MemberwiseClone shares with the prefab.
		Assert.Equal(effect.spr, shown);
	}
}
