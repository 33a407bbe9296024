/*
 * Checks the 2D layer by driving it directly: keyframed linear graphs, sprites in scenes, bitmap
 * fonts, touch input, hotspots and UI particles. Most tests build a Harness first, and the font
 * tests build one and drop it before any font loads. Sprites and particles take their time step
 * from the game's FrameTick on each Render, while graphs also take explicit Update deltas.
 * Harness.Draws collects the draws made inside a delegate in order, so tests read glyph positions
 * and particle alphas by index.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The maker's 2D layer, the fonts, input and particles, under the rules the game's screens rest on.
/// </summary>
public class LayerTests
{
	/// <summary>
	/// Builds a graph from pairs of time then value, with each value in x: (0, 0, 1000, 10) gives x
	/// 0 at time 0 and x 10 at time 1000.
	/// </summary>
	private static Graph.CLinear Graph(bool _loop, params float[] _keys)
	{
		Graph.CLinear graph = new Graph.CLinear();
		for (int i = 0; i < _keys.Length; i += 2)
			graph.Add(new Vector4(_keys[i + 1], 0, 0, 0), _keys[i]);
		graph.Loopable = _loop;
		return graph;
	}

	[Fact]
	public void GraphInterpolatesWrapsWhenLoopingAndStopsAtMaxTimeOtherwise()
	{
		Graph.CLinear graph = Graph(false, 0, 0, 1000, 10);
		Vector4 value = new Vector4();
		graph.GetValueAtPercent(0.25f, ref value);
		Assert.Equal(2.5f, value.x, 3);

		// Update takes a delta; without looping, 1300 stops at the last key's 1000 and the graph
		// counts as finished.
		graph.Update(1300);
		Assert.Equal(1000, graph.TimeThroughAnim);
		Assert.True(graph.Finished());

		Graph.CLinear loop = Graph(true, 0, 0, 1000, 10);
		// Looping wraps 1300 round to 300, so x is 300 / 1000 of 10, which is 3.
		loop.Update(1300);
		Assert.Equal(300, loop.TimeThroughAnim, 3);
		Assert.False(loop.Finished());
		Assert.Equal(3.0f, loop.Value().x, 3);
	}

	[Fact]
	public void StandardMoleKeysGiveRisingUpDroppingDone()
	{
		// Rise to -175 by 400, hold until 1600, drop back to 0 by 2000.
		Graph.CLinear graph = Graph(false, 0, 0, 400, -175, 1600, -175, 2000, 0);
		int[] ids = new int[4];
		foreach (float time in new float[] { 100, 900, 1700, 2500 })
		{
			// Subtracting the time already run makes each Update land on an absolute time: 100,
			// 900, 1700 and 2500 fall in keys 0, 1, 2 and 3, one each.
			graph.Update(time - graph.TimeThroughAnim);
			ids[graph.CurrentKeyID()]++;
		}
		Assert.Equal(new int[] { 1, 1, 1, 1 }, ids);

		// Setting the time directly, with no Update, already moves the current key: 500 lies in
		// key 1, which runs from 400 to 1600.
		graph.TimeThroughAnim = 500;
		Assert.Equal(1, graph.KeyDataPtr.m_iID);
		Assert.Equal(0.2f, graph.KeyDataPtr.m_Percentage, 3);
	}

	[Fact]
	public void FinishedGraphLeavesItsSpriteOnlyWhenMarked()
	{
		Harness h = new Harness();
		Sprite sprite = new Sprite();
		Graph.CLinear fade = Graph(false, 0, 0, 100, 1);
		fade.DeleteWhenFinished = true;
		sprite.Add(enums._TRANSFORM.Fade, fade);
		sprite.Add(enums._TRANSFORM.Position, Graph(false, 0, 0, 100, 0));

		// At 0.06 a frame the first render reaches 60 of the graphs' 100 and the second reaches
		// 120, finishing both.
		h.Game.FrameTick = 0.06f;
		sprite.Render(true);
		Assert.Equal(2, sprite.AnimCount);
		sprite.Render(true);
		// Only the fade, marked DeleteWhenFinished, leaves; the finished position graph stays, and
		// alpha keeps the fade's last value of 1.
		Assert.Equal(1, sprite.AnimCount);
		Assert.Equal(1.0f, sprite.Alpha);
		Assert.Null(sprite.GetAnimType(enums._TRANSFORM.Fade));
	}

	[Fact]
	public void ChildRidesOnItsMovingParentButNotOnItsScene()
	{
		Harness h = new Harness();
		Sprite parent = new Sprite();
		Sprite child = new Sprite();
		parent.Position = new Vector2(100, 200);
		child.Parent = parent;
		child.Position = new Vector2(10, -20);
		Graph.CLinear rise = new Graph.CLinear();
		rise.Add(new Vector4(0, 0, 0, 0), 0);
		rise.Add(new Vector4(0, -100, 0, 0), 1000);
		parent.Add(enums._TRANSFORM.Position, rise);

		Scene2D scene = new Scene2D();
		scene.Add(parent);
		scene.Add(child);
		scene.Position = new Vector2(0, 500);
		// Half of the rise's 1000 moves the parent's y by -50.
		h.Game.FrameTick = 0.5f;
		scene.Render(true);

		// Parent (100, 200 - 50) plus child (10, -20) gives (110, 130); the scene's own (0, 500)
		// is not added.
		Assert.Equal(new Vector2(110, 130), child.CompletePosition());
		Assert.Same(parent, child.Parent);
		Assert.Same(child, scene.Find(child).m_Item);
	}

	[Fact]
	public void EveryImageTheCodeLoadsIsOnTheContactSheet()
	{
		Harness h = new Harness();
		string root = Path.GetDirectoryName(Resources.Folder);
		List<string> names = new List<string>();

		// Scans the sources for literals starting with Textures/ or ending in .png, keeping those
		// that Resources.Load cannot find as a text asset.
		foreach (string file in Directory.GetFiles(Path.Combine(root, "src"), "*.cs"))
		{
			foreach (Match match in Regex.Matches(File.ReadAllText(file), "\"((Textures/[^\"]+)|([^\"]+\\.png))\""))
			{
				if (Resources.Load(match.Groups[1].Value, typeof(TextAsset)) == null)
					names.Add(match.Groups[1].Value);
			}
		}
		foreach (Match match in Regex.Matches(File.ReadAllText(Path.Combine(Resources.Folder, "gamedata.xml")), "(Name|Filename)=\"([^\"]+/[^\"]+)\""))
			names.Add(match.Groups[2].Value);
		// Names built at run time that the scan cannot see: STARS_00000 to STARS_00018, rounds 1
		// to 5 and the keyboard letters.
		for (int i = 0; i < 19; i++)
			names.Add("stars/STARS_000" + i.ToString("00") + ".png");
		for (int i = 1; i <= 5; i++)
			names.Add("battlemode/round" + i + ".png");
		names.Add("keyboard/letters.png");

		// Guards against a scan that finds almost nothing and so proves nothing.
		Assert.True(names.Count > 200);
		foreach (string name in names)
		{
			bool found = h.Game.ContactSheet.Image(name) != null || h.Game.ContactSheet.Image(name + ".png") != null;
			Assert.True(found, name + " is not on the contact sheet");
		}
	}

	private static LargeBitmapFont Font(string _text)
	{
		LargeBitmapFont font = new LargeBitmapFont();
		font.Text(_text);
		font.InitialiseFromXml("Textures/font_largenumbers");
		font.UpdatePosition();
		return font;
	}

	[Fact]
	public void TextWidthFollowsGlyphsScaleAndPaddingAndAlignmentMovesIt()
	{
		new Harness();
		float one = Font("1").Size.x;
		float zero = Font("0").Size.x;
		Assert.NotEqual(one, zero);
		Assert.Equal(one + zero, Font("10").Size.x);

		LargeBitmapFont font = Font("10");
		font.ScaleWidth = 0.5f;
		font.Padding = -4;
		font.UpdatePosition();
		// For "10" at half width and padding -4 the size is (one + zero) * 0.5 - 4.
		Assert.Equal((one + zero) * 0.5f - 4, font.Size.x, 3);

		var drawn = Harness.Draws(delegate
		{
			font.Position = new Vector2(500, 100);
			font.Render(false);
			font.Alignment = LargeBitmapFont._Alignment.RIGHT;
			font.Render(false);
		});
		// Each render draws two glyphs, so draw 0 starts the left-aligned text at 500 and draw 2
		// starts the right-aligned text, which ends at 500.
		Assert.Equal(500, drawn[0].Rect.x, 3);
		Assert.Equal(500 - font.Size.x, drawn[2].Rect.x, 3);
	}

	[Fact]
	public void MissingLetterTakesTheDefaultSizeAndReferenceCopiesTheSetUp()
	{
		new Harness();
		LargeBitmapFont font = Font("1");
		font.DefaultLetterWidth = 30;
		font.Text("1#");
		font.UpdatePosition();
		// '#' has no glyph, so it takes DefaultLetterWidth, 30.
		Assert.Equal(Font("1").Size.x + 30, font.Size.x);

		font.ScaleWidth = 2;
		font.Padding = 5;
		font.UpdatePosition();
		LargeBitmapFont copy = new LargeBitmapFont();
		// The copy is never initialised from XML; equal sizes show that Reference brings over the
		// glyphs, scale, padding and default width.
		copy.Reference(font);
		copy.Text("1#");
		copy.UpdatePosition();
		Assert.Equal(font.Size, copy.Size);
	}

	[Fact]
	public void TapLandsLiftsAndStaysListedOneMoreFrame()
	{
		Harness h = new Harness();
		Game_Controller input = h.Game.GameController;
		List<string> states = new List<string>();
		Touch down = h.Finger(100, 100, TouchPhase.Began);
		Touch up = h.Finger(100, 100, TouchPhase.Ended);

		foreach (Touch[] frame in new Touch[][] { new Touch[] { down }, new Touch[] { up }, new Touch[0], new Touch[0] })
		{
			Input.touches = frame;
			input.Update();
			states.Add(input.HowManyTouches() == 0 ? "gone" : input.TouchData(0).m_PrevState + ">" + input.TouchData(0).m_State);
		}
		// An Ended touch stays listed as Finished for one empty frame before it is dropped.
		Assert.Equal(new string[] { "None>Down", "Down>Finished", "Finished>None", "gone" }, states);
	}

	[Fact]
	public void DragSwipesOnlyWhenAllowedAndClearSilencesAHeldTouch()
	{
		Harness h = new Harness();
		Game_Controller input = h.Game.GameController;

		// Each pass lands a finger and moves it 50 px right, then runs two empty frames so the
		// touch is gone before the next pass.
		foreach (bool allow in new bool[] { false, true })
		{
			input.AllowSwipe = allow;
			Input.touches = new Touch[] { h.Finger(100, 100, TouchPhase.Began) };
			input.Update();
			Input.touches = new Touch[] { h.Finger(150, 100, TouchPhase.Moved) };
			input.Update();
			Assert.Equal(allow ? Game_Controller._STATE.Swiping : Game_Controller._STATE.Held, input.TouchData(0).m_State);
			Input.touches = new Touch[0];
			input.Update();
			input.Update();
		}

		// Clearing the slot means the finger's later Ended frame lists no touch at all.
		input.TouchData(0).Clear();
		Input.touches = new Touch[] { h.Finger(150, 100, TouchPhase.Ended) };
		input.Update();
		Assert.Equal(0, input.HowManyTouches());
	}

	[Fact]
	public void HotspotsScaleDesignAreasFlipYAndTakeCirclesAndScreenAreas()
	{
		Harness h = new Harness();
		// Twice the 1024 by 768 that the finally block restores, so design sizes double; with the
		// y flip on, y counts from the bottom, hence 1536 - y.
		Screen.width = 2048;
		Screen.height = 1536;
		try
		{
			HotSpot area = new HotSpot();
			// The 64 square becomes 0 to 128 screen pixels: 127 is inside, 128 is not, and (10,
			// 10) flipped lies far below it.
			area.AddArea(new Rect(0, 0, 64, 64), false);
			Assert.True(area.Check(0, 1536, true));
			Assert.True(area.Check(127, 1536 - 127, true));
			Assert.False(area.Check(128, 1536 - 10, true));
			Assert.False(area.Check(10, 10, true));

			HotSpot circle = new HotSpot();
			// Centre (65, 150) and radius 50 double to (130, 300) and 100, so 99 px right is
			// inside and 101 is not.
			circle.AddCircle(65, 150, 50);
			Assert.True(circle.Check(130 + 99, 1536 - 300, true));
			Assert.False(circle.Check(130 + 101, 1536 - 300, true));

			HotSpot pixels = new HotSpot();
			// True marks the rect as already in screen pixels, so it is not scaled; Check's false
			// skips the y flip.
			pixels.AddArea(new Rect(100, 100, 10, 10), true);
			Assert.True(pixels.Check(105, 1536 - 105, true));
			Assert.True(pixels.Check(105, 105, false));
		}
		finally
		{
			Screen.width = 1024;
			Screen.height = 768;
		}
	}

	[Fact]
	public void BurstDiesWithinItsLongestLifeAndComesBackOnlyWhenLooping()
	{
		Harness h = new Harness();
		h.Game.FrameTick = 0.1f;
		foreach (bool loop in new bool[] { false, true })
		{
			UIParticleSystem system = new UIParticleSystem();
			new Game_SceneRendering().SetGunSystemData(system);
			system.Loop = loop;
			system.Reset();
			// The gun set-up gives 10 particles, all drawn on the first render.
			Assert.Equal(10, Harness.Draws(delegate { system.Render(true); }).Count);
			for (int i = 0; i < 8; i++)
				system.Render(true);
			// After ten frames of 0.1, a system that does not loop has none left, while a looping
			// one has 10 again.
			Assert.Equal(loop ? 10 : 0, Harness.Draws(delegate { system.Render(true); }).Count);
		}
	}

	[Fact]
	public void ParticleAlphaFollowsItsTableOverItsLife()
	{
		Harness h = new Harness();
		UIParticleSystem system = new UIParticleSystem();
		system.Count = 1;
		system.Loop = false;
		// A life of exactly 2 s, so the table's times 0 to 1 are fractions of that life.
		system.Life.Set(2, 2);
		system.SetTexture("Textures/smoke");
		system.AddAlphaTable(Graph(false, 0, 0, 0.5f, 0.8f, 1, 0));
		system.Reset();

		h.Game.FrameTick = 0.5f;
		var drawn = Harness.Draws(delegate
		{
			system.Render(true);
			system.Render(true);
			system.Render(true);
		});
		// Renders at 0.5, 1.0 and 1.5 s are 0.25, 0.5 and 0.75 of the life: alpha 0.4 halfway from
		// 0 to 0.8, then 0.8, then 0.4 halfway back to 0.
		Assert.Equal(0.4f, drawn[0].Colour.a, 3);
		Assert.Equal(0.8f, drawn[1].Colour.a, 3);
		Assert.Equal(0.4f, drawn[2].Colour.a, 3);
	}
}
