/*
 * Plays the game through the example's static scene and frame loop, checking board text, tile
 * heights, shadows and player state. Every test first calls Example.Load, which clears the shared
 * scene and resets time and Application requests, so no test inherits another's state.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

//What the game does, played through the example's scene and frame loop
public class PlayTests {
	private static string[] Rows() {
		return Example.Board().Split('\n');
	}

	/// <summary>
	/// Keeps only the board text before the position line, so tile comparisons ignore where the
	/// player stands and any GUIText.
	/// </summary>
	private static string Tiles() {
		string board = Example.Board();
		return board.Substring(0, board.IndexOf("player"));
	}

	private static WallController Tile(int i, int j) {
		return Example.manager.baseTiles[i, j].GetComponent<WallController>();
	}

	[Fact]
	public void StartLaysTheLevelItsSwitchesAndShadows() {
		Example.Load();
		string[] rows = Rows();
		// The board is 32 tiles wide; the checked tiles outside the 12 x 5 start level show as
		// lowered.
		Assert.Equal("############....................", rows[0]);
		Assert.Equal("#.S...S....#....................", rows[2]);
		Assert.Equal("#..........#....................", rows[3]);
		Assert.Equal(new string('.', 32), rows[22]);
		List<LevelData> targets = Example.manager.startLevel.switchTargets;
		// Switches take the level's targets in left-to-right order: the switch at (2, 2) gets the
		// first, the one at (6, 2) the second.
		Assert.Same(targets[0], Example.manager.worldGrid[2, 2].GetComponent<SwitchController>().targetData);
		Assert.Same(targets[1], Example.manager.worldGrid[6, 2].GetComponent<SwitchController>().targetData);
		Assert.Equal("01000", ShadowTests.Shadows(Tile(0, 1)));		//Walls above, below and at the top corner, floor to the right
		Assert.Equal("11110", ShadowTests.Shadows(Tile(11, 0)));	//Top right corner of the room
		Assert.Equal("00000", ShadowTests.Shadows(Tile(1, 1)));
	}

	[Fact]
	public void WalkingLeftMovesTurnsAndAnimatesThePlayer() {
		Example.Load();
		// An unknown command runs no frame, so the time since load stays at zero.
		Assert.False(Example.Command("jump 3"));
		Assert.Equal(0, Time.timeSinceLevelLoad);
		float startX = Example.player.transform.position.x;
		HashSet<Sprite> shown = new HashSet<Sprite>();
		for (int frame = 0; frame < 20; frame++) {
			// Each left command holds the horizontal axis at -1 for one frame.
			Assert.True(Example.Command("left"));
			shown.Add((Example.player.renderer as SpriteRenderer).sprite);
		}
		Assert.True(Example.player.transform.position.x < startX);
		// Walking left mirrors both the body and its shadow through a localScale.x of -1.
		Assert.Equal(-1, Example.player.transform.localScale.x);
		Assert.Equal(-1, Example.player.shadow.transform.localScale.x);
		Assert.True(shown.Count > 2);
	}

	[Fact]
	public void FireOnASwitchLaysItsLevelAndTakesItOff() {
		Example.Load();
		string before = Tiles();
		// The player starts on the first switch, so fire lays that switch's target, First Target.
		Example.Command("fire");
		string laid = Tiles();
		string[] rows = Rows();
		Assert.Equal("########...#....................", rows[0]);	//E keeps the walls, F lowers them
		Assert.Equal("#...###....#....................", rows[1]);
		Assert.Equal("#.S...S....#....................", rows[2]);
		Example.Command("fire");
		Assert.Equal(before, Tiles());		//The first target is 11 x 2 tiles, smaller than the board
		Example.Command("fire");
		Assert.Equal(laid, Tiles());
		// Thirty frames up carry the player off the switch, so fire no longer changes the tiles.
		Example.Command("up 30");
		Example.Command("fire");
		Assert.Equal(laid, Tiles());
	}

	[Fact]
	public void RaisedTileLiftsItsSpriteAndFadesItsTint() {
		Example.Load();
		Example.Command("fire");
		WallController tile = Tile(4, 1);
		// A raised sprite ends 5.12 / 32 = 0.16 units above its original height.
		float top = tile.origHeight + 5.12f / 32;
		Example.Command("wait 5");
		// After 5 frames of 0.02 s, both the lift and the tint fade are only partway done.
		Assert.InRange(tile.childSprite.transform.position.y, tile.origHeight + 0.01f, top - 0.01f);
		Assert.InRange((tile.floorTint.renderer as SpriteRenderer).color.a, 0.05f, 0.95f);
		Example.Command("wait 100");
		Assert.Equal(top, tile.childSprite.transform.position.y, 3);
		Assert.True((tile.floorTint.renderer as SpriteRenderer).color.a < 0.01f);
	}

	[Fact]
	public void LeavingPastTheTopWinsAndRReloads() {
		Example.Load();
		string fresh = Example.Board();
		// At 0.02 s a frame, 150 frames is three seconds of walking up, enough to leave past the
		// top edge.
		Example.Command("up 150");
		Assert.False(Example.player.gameObject.activeSelf);
		Assert.EndsWith("You Win!\n\n\n(press r to reset)", Example.Board());
		LevelManager won = Example.manager;
		// r asks for a level, and Frames answers by calling Load, so a new manager replaces the
		// won one and the board matches a fresh start.
		Example.Command("r");
		Assert.NotSame(won, Example.manager);
		Assert.Equal(fresh, Example.Board());
		Example.Command("esc");
		Assert.True(Application.quitAsked);
	}
}
