/*
 * Runs the game's scenes through the program's builders and drags, one test at a time, and checks
 * boards, texts and saved highscores. Each test gets its own temporary save folder and deletes it
 * afterwards. Lay and Values reach the private tile board by reflection: Lay places chosen values
 * with the game's own UpdateTile, and Values reads them back with -1 for empty cells, so a laid
 * board and a read one compare directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in holds one current scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the game as the example program joins it: its scene builders, frames and drags.
public class GameTests : IDisposable {
	/// <summary>
	/// xUnit makes a new instance for each test, so each test starts with an empty save folder of
	/// its own.
	/// </summary>
	readonly string data = Directory.CreateTempSubdirectory().FullName;

	public GameTests() {
		Application.persistentDataPath = data;
		Scenes.Register();
	}

	public void Dispose() {
		Directory.Delete(data, true);
	}

	static string Show(string name) {
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	static GameManager NewGame() {
		// LoadScene only builds; this frame runs Start on the new scripts, after which the tests
		// expect the opening tiles and preview to exist.
		SceneManager.LoadScene(1);
		SceneManager.RunFrame();
		return GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	static GameObject[,] Board(GameManager game) {
		return (GameObject[,])typeof(GameManager).GetField("tileBoard", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
	}

	static TileClass Next() {
		return GameObject.Find("NextTile").GetComponent<TileClass>();
	}

	// Clears the new puzzle and lays rows of values (-1 for an empty cell) with GameManager's own UpdateTile.
	static void Lay(GameManager game, int[][] rows) {
		GameObject[,] board = Board(game);
		object positions = typeof(GameManager).GetField("positions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
		MethodInfo update = typeof(GameManager).GetMethod("UpdateTile", BindingFlags.NonPublic | BindingFlags.Instance);
		for (int y = 0; y < 4; y++) {
			for (int x = 0; x < 4; x++) {
				// A destroyed tile compares equal to null, so it is skipped here, and Values also
				// reads it as empty.
				if (board[x, y] != null) {
					UnityEngine.Object.Destroy(board[x, y]);
					board[x, y] = null;
				}
				if (rows[y][x] >= 0) {
					update.Invoke(game, new object[] { game.Tile, board, positions, x, y, rows[y][x] });
				}
			}
		}
	}

	static int[][] Values(GameManager game) {
		GameObject[,] board = Board(game);
		return Enumerable.Range(0, 4).Select(y => Enumerable.Range(0, 4).Select(x => board[x, y] == null ? -1 : board[x, y].GetComponent<TileClass>().tileValue).ToArray()).ToArray();
	}

	[Fact]
	public void NewGameLaysUpToThreeTilesOnTheCellsAndAPreview() {
		NewGame();
		GameObject[] tiles = GameObject.FindGameObjectsWithTag("GameTile");
		Assert.InRange(tiles.Length, 1, 3);
		foreach (GameObject tile in tiles) {
			TileClass t = tile.GetComponent<TileClass>();
			Assert.InRange(t.tileValue, 0, 2);
			Assert.Same(t.sprites[t.tileValue], tile.GetComponent<SpriteRenderer>().sprite);
			Assert.Equal(3, tile.transform.localScale.x);
			// Column 0 sits at x -198 and column 3 at 198, while row 0 sits at y 198, so row 0 is
			// the top.
			Assert.Equal((t.boardX - 1.5f) * 132, tile.transform.position.x);
			Assert.Equal((1.5f - t.boardY) * 132, tile.transform.position.y);
		}
		Assert.InRange(Next().tileValue, 0, 2);
		Assert.Same(Next().sprites[Next().tileValue], GameObject.Find("NextTile").GetComponent<SpriteRenderer>().sprite);
	}

	[Theory]
	[InlineData("up", 1, 0, true, 3)]
	[InlineData("down", 1, 2, true, 0)]
	[InlineData("left", 0, 1, false, 3)]
	[InlineData("right", 2, 1, false, 0)]
	public void ASwipeMovesTheTileAndAddsThePreviewOnTheFarEdge(string dir, int toX, int toY, bool edgeIsRow, int edge) {
		GameManager game = NewGame();
		int[] empty = { -1, -1, -1, -1 };
		// Each case starts with one value-0 tile at column 1, row 1. Up moves it one cell to row 0
		// and expects the preview in row 3; left moves it to column 0 and expects the preview in
		// column 3.
		Lay(game, new[] { empty, new[] { -1, 0, -1, -1 }, empty, empty });
		int preview = Next().tileValue;
		Scenes.Drag(dir, 100);
		int[][] after = Values(game);
		Assert.Equal(0, after[toY][toX]);
		Assert.Equal(new[] { preview }, Enumerable.Range(0, 4).Select(i => edgeIsRow ? after[edge][i] : after[i][edge]).Where(v => v >= 0));
		Assert.Equal(2, after.SelectMany(r => r).Count(v => v >= 0));
		Assert.NotEqual(preview, Next().tileValue);
	}

	[Fact]
	public void UpSwipeMovesMergesAndBlocksTiles() {
		GameManager game = NewGame();
		// Up, column by column: the two 1s in column 1 merge into a 2 at the top, 0 over 1 in
		// column 2 is blocked by the wall, the 2 in column 3 stays, and column 0 shifts up one
		// cell, leaving its bottom cell for the preview.
		Lay(game, new[] {
			new[] { -1, 1, 0, 2 },
			new[] { 0, 1, 1, -1 },
			new[] { 0, -1, -1, -1 },
			new[] { 1, -1, -1, -1 } });
		int preview = Next().tileValue;
		Scenes.Drag("up", 100);
		int[][] after = Values(game);
		Assert.Equal(new[] { 0, 2, 0, 2 }, after[0]);
		Assert.Equal(new[] { 0, -1, 1, -1 }, after[1]);
		Assert.Equal(new[] { 1, -1, -1, -1 }, after[2]);
		Assert.Equal(new[] { preview }, after[3].Where(v => v >= 0));
	}

	[Fact]
	public void AShortDragSnapsBackAndABlockedSwipeAddsNoTile() {
		GameManager game = NewGame();
		int[] empty = { -1, -1, -1, -1 };
		int[][] laid = { new[] { 0, 1, -1, -1 }, empty, empty, empty };
		Lay(game, laid);
		int preview = Next().tileValue;
		// Twenty pixels leaves the board as laid and the tile back at its start height. The up
		// swipe that follows is blocked because both tiles already touch the top, so no tile is
		// added and the preview stays.
		Scenes.Drag("down", 20);
		Assert.Equal(laid, Values(game));
		GameObject tile = Board(game)[1, 0];
		Assert.Equal(tile.GetComponent<TileClass>().startY, tile.transform.position.y);
		Scenes.Drag("up", 100);
		Assert.Equal(laid, Values(game));
		Assert.Equal(preview, Next().tileValue);
	}

	// 15 tiles; an up swipe moves the first column up and the preview fills the last cell, bottom left.
	static GameManager FillBoard(int preview) {
		GameManager game = NewGame();
		// Columns 1 to 3 alternate 3 and 4, so only column 0 moves up. The board becomes a
		// checkerboard of 3s and 4s, with the preview at bottom left.
		Lay(game, new[] {
			new[] { -1, 4, 3, 4 },
			new[] { 3, 3, 4, 3 },
			new[] { 4, 4, 3, 4 },
			new[] { 3, 3, 4, 3 } });
		Next().tileValue = preview;
		Scenes.Drag("up", 100);
		SceneManager.RunFrame();
		return game;
	}

	[Fact]
	public void AFullBoardWithNoEqualNeighboursEndsTheGame() {
		// A preview of 0 has no equal neighbour on the checkerboard, so the test expects game
		// over.
		GameManager game = FillBoard(0);
		Assert.True(game.isGameOver);
		Assert.Equal("Score:\n 354", Show("ScoreText"));
		Assert.Equal("New Highscore!\n354", Show("GameOverHighscore"));
		// Load returns the 354 just reached, so the game over also saved it.
		Assert.Equal(354, game.Load());
		Assert.True(GameObject.Find("GameOver").GetComponent<Animator>().IsSet("GameOver"));
	}

	[Fact]
	public void AFullBoardWithEqualNeighboursGoesOn() {
		// A preview of 3 lands beside a 3 to its right and a 3 above, so the game goes on with all
		// 16 cells full.
		GameManager game = FillBoard(3);
		Assert.Equal(16, GameObject.FindGameObjectsWithTag("GameTile").Length);
		Assert.False(game.isGameOver);
		Assert.False(GameObject.Find("GameOver").GetComponent<Animator>().IsSet("GameOver"));
	}

	[Fact]
	public void ALowerScoreLeavesTheSavedHighscoreAndNoFileLoadsAsMinusOne() {
		GameManager game = NewGame();
		Assert.Equal(-1, game.Load());
		GameManager.Save(500);
		// A 354 under the saved 500 shows the saved value and leaves the save at 500.
		Assert.Equal("Highscore:\n 500", game.FindHighscore(354, 500));
		Assert.Equal(500, game.Load());
	}

	[Fact]
	public void TheHighscoreScreenShowsTheSavedHighscore() {
		SceneManager.LoadScene(0);
		SceneManager.RunFrame();
		Assert.Equal("No Highscore Recorded", Show("HighscoreText"));
		GameManager.Save(77);
		SceneManager.LoadScene(0);
		SceneManager.RunFrame();
		Assert.Equal("Current Highscore:\n 77", Show("HighscoreText"));
	}

	[Fact]
	public void ResetScoresSavesZeroAndSaysSo() {
		GameManager.Save(77);
		SceneManager.LoadScene("Settings");
		SceneManager.RunFrame();
		GameObject.Find("Buttons").GetComponent<ButtonFuncs>().ResetScores();
		Assert.Equal("Highscore Reset", Show("HighscoreText"));
		SceneManager.LoadScene(0);
		SceneManager.RunFrame();
		Assert.Equal("Current Highscore:\n 0", Show("HighscoreText"));
	}

	[Fact]
	public void ResetScoresInTheGameSavesZero() {
		GameManager game = NewGame();
		GameManager.Save(77);
		GameObject.Find("Buttons").GetComponent<ButtonFuncs>().ResetScores();
		Assert.Equal(0, game.Load());
	}

	[Fact]
	public void TheButtonsOpenEachScene() {
		SceneManager.LoadScene(0);
		ButtonFuncs buttons = GameObject.Find("Buttons").GetComponent<ButtonFuncs>();
		// The test needs no RunFrame here: it expects each button call to load its scene at once,
		// using the one reference taken from the menu even after that menu is destroyed.
		buttons.OnClick();
		Assert.Equal("Game", SceneManager.sceneName);
		Assert.NotNull(GameObject.Find("GameManager"));
		buttons.OpenSettings();
		Assert.Equal("Settings", SceneManager.sceneName);
		Assert.Null(GameObject.Find("GameManager"));
		buttons.OpenScene(0);
		Assert.Equal("Menu", SceneManager.sceneName);
		buttons.OpenScene("Game");
		Assert.Equal("Game", SceneManager.sceneName);
	}

	[Fact]
	public void TheGameSetsTheCameraAspect() {
		NewGame();
		Assert.Equal(0.6f, Camera.main.aspect);
	}
}
