using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Linq;

[System.Serializable]
public class GameManager : MonoBehaviour {
    public Image              nextTileImg;
    public GameObject         Tile;
    private GameObject[,]     tileBoard = new GameObject[4,4];
    private float[,]          positions = new float[16,2];
    public List<GameObject>   moveableList;
    private string            dir;
    private Vector2           touchStart;
    public float              moveFactorY;
    public float              moveFactorX;
    public float              deltaFactor;
    public float              deltaFactorX;
    public int                nextTileValue;
    public GameObject         nextTile;
    public List<int>          scoreList;
    public bool               isGameOver;
    public Text               curScoreText;
    public Text               highscoreText;
    public GameObject[]       tilesForGameover;
    private bool              needTileCount;
    private int               savedHighscore;
    private bool              checkOnce;

    /*
     * Calculates the x,y positions of all 16 squares in the game board,
     * so that each one has SOME x and y value placed where 
     * an object can be instantiated on top of it.
     * Inputs:
     * 		positions
     * 		-A list of size 16 where the index of a location corresponds to the 
     * 		 location of a tile in the board. No object is moved here: tiles are
     * 		 created later and given these locations.
     * 
     * 		-Tile 
     * 		-A reference to the "Tile" prefab, which represents the game tile that you want
     * 		to place at each position.
     * Outputs: None
     */
	private void posCalc(float[,] positions, GameObject Tile) {
		float tileX;
	    float tileY;
		float spacing = 100;
        // Extents are half the sprite size, so the step between cells is spacing plus half a tile;
        // with extents of 50 the step is 150.
        tileX = Tile.GetComponent<SpriteRenderer>().bounds.extents.x;
        tileY = Tile.GetComponent<SpriteRenderer>().bounds.extents.y;

        // Starting 1.5 steps up and left puts rows and columns at -1.5, -0.5, 0.5 and 1.5 steps
        // around this object's center; row 0 is the top row.
        float startY = gameObject.transform.position.y + (tileY + spacing) * 1.5f;
        float tmpstartX = gameObject.transform.position.x - (tileX + spacing) * 1.5f;
        float startX = tmpstartX;
        
        for (int i = 0; i < 16; i++) {
        	// Every fourth entry starts a new row one step lower, so entry i holds cell x = i % 4,
        	// y = i / 4, the same y * 4 + x index UpdateTile reads.
        	if (i%4 == 0 && i != 0) {
        		startY = startY - (spacing + tileY);
        		startX = tmpstartX;
        	}
        	positions[i,0] = startX;
        	positions[i,1] = startY;
       		startX += spacing + tileX;
        }
    }

    /*
     *    Creates a new "puzzle" to be solved. A puzzle is just a randomized gameboard with
     *    N amount of initial tiles already placed.
     *    Inputs: 
     *    		-board
     *    		The GameObject[4,4] variable representing the gameboard.
     *
     *    		-positions
     *    		The list containing all of the coordinates of the individual tiles on the board.
     *    Outputs: none
     */
    private void NewPuzzle(GameObject[,] board, float[,] positions) {
    	// Three random tries; a try that lands on an occupied cell is skipped, so the puzzle
    	// starts with one to three tiles, each valued 0, 1 or 2.
    	for (int i = 0; i < 3; i++) {
	    	int x = Random.Range(0, 4);
	    	int y = Random.Range(0, 4);
	    	int value = Random.Range(0, 3);
	    	if (board[x,y] == null) {
		    	UpdateTile(Tile, tileBoard, positions, x, y, value);	
		    }
		}
    }

    /*
     * For debugging purposes: if called, it will set every tile to a value of zero, destroying the 
     * current game and creating a game that is completely full of tiles valued at 0. Doing so will allow
     * us to check to make sure that the GameOver function is working correctly.
     * Inputs: 
     * 
     *     	positions
     *      The list of floats containing all of the coordinates of the individual tiles on the board.
     *    
     *    	board
     *      The variable representing the gameboard.
     *     
     * Outputs: None
     */
    private void FullBoard(GameObject[,] board, float[,] positions) {
    	int val = 0;
    	// Occupied cells are raised by one instead of set to zero, because UpdateTile treats an
    	// existing tile as a merge.
    	for (int j = 0; j < 4; j++) {
	    	for (int i = 0; i < 4; i++) {
		    	UpdateTile(Tile, tileBoard, positions, j, i, val);	
		    }
	    }
    }

    /*
     *  Updates the information within a tile object: if the tile doesn't exist, it will create it at the index specified by the (x,y)
     *  coordinate. If the tile does exist, it will simply update the values of that tile.
     *  Inputs:
     *  	
     *  	tile
     *      A reference to the GameObject tile prefab, meaning that this method has no knowledge
     *      of what the calling script may be naming it.
     *
     *      x, y
     *      The x and y coordinates in this case are referring to the x and y values that control the individual
     *      tiles on the actual gameboard. 
     *
     *      value
     *      The value that you want the tile to have when this method is finished. This method will set the "tileValue"
     *      member of each tile to this value.	 
     */
    private void UpdateTile(GameObject tile, GameObject[,] board, float[,] positions, int x, int y, int value) {
		// Row-major index into positions, matching posCalc; x and y must each be 0 to 3.
		int position = y * 4 + x;

    	if (board[x,y] == null) {
	    	board[x,y] = Instantiate(tile, new Vector3(positions[position, 0], positions[position,1], 0), Quaternion.identity);
	    	board[x,y].GetComponent<TileClass>().tileValue = value;
	    	board[x,y].GetComponent<TileClass>().startX = positions[position, 0];
	    	board[x,y].GetComponent<TileClass>().startY = positions[position, 1];
	    	board[x,y].GetComponent<TileClass>().ChangeSprite(board[x,y].GetComponent<TileClass>().tileValue);
	    	board[x,y].GetComponent<TileClass>().boardX = x;
	    	board[x,y].GetComponent<TileClass>().boardY = y;
	    	// Update counts objects with this tag to detect a full board, so every board tile
	    	// needs it.
	    	board[x,y].tag = "GameTile";
	    	board[x,y].GetComponent<SpriteRenderer>().sortingLayerName = "GameTile";
	    	board[x,y].transform.localScale = new Vector3(3, 3, 1);
	    } else {
	    	// A merge raises the existing value by one; the value argument is not used on this
	    	// path.
	    	board[x,y].GetComponent<TileClass>().tileValue += 1;
	    	board[x,y].GetComponent<TileClass>().ChangeSprite(board[x,y].GetComponent<TileClass>().tileValue);
	    	board[x,y].GetComponent<TileClass>().startX = positions[position, 0];
	    	board[x,y].GetComponent<TileClass>().startY = positions[position, 1];
	    	board[x,y].GetComponent<TileClass>().boardX = x;
	    	board[x,y].GetComponent<TileClass>().boardY = y;
	    	board[x,y].transform.localScale = new Vector3(3, 3, 1);
	    }
	}

	/*********************FOR DEBUGGING PURPOSES*********************/
	private void TileInfo(GameObject tile, int x, int y) {
		int value = tile.GetComponent<TileClass>().tileValue;
	    Debug.Log("Tile " + x + ", " + y + " updated to value " + value);
	}


	/* 
	 * Handles the GameOver state; turns the isGameOver bool to true, 
	 * gets the game score, and finds the new highscore. 
	 */
	private void HandleGameOver() {
		isGameOver = true;
        int score = ScoreCalc();
        curScoreText.text = ScoreCalc().ToString();
        highscoreText.text = FindHighscore(score, savedHighscore);
	}

	/*
	 * Takes in a player score and the highscore, and 
	 * if the new score is higher than the highscore, 
	 * it updates the saved highscore to the player's new highscore.
	 */
	public string FindHighscore(int score, int highscore) {
		// Strict comparison: equalling the saved highscore writes nothing. Because Load gives -1
		// when no file exists, any first score of zero or more is saved.
		if (highscore < score) {
			Save(score);
			return "New Highscore!\n" + score;
		} else {
			return "Highscore:\n " + highscore.ToString();
		}
	}

	/*
	 * Saves the new highscore to the game data.
	 */
	public static void Save(int highscore) {
        // FileMode.Create truncates, so the file only ever holds one Int32, the layout Load and
        // ButtonFuncs.ResetScores share.
        FileStream fileStream = File.Open(Application.persistentDataPath + "/GameData.dat",FileMode.Create);
        BinaryWriter writer = new BinaryWriter(fileStream);
		writer.Write(highscore);
		writer.Flush();
		fileStream.Close();
	}
    
    /*
     * Loads the saved highscore.
     */
	public int Load() {
		if (File.Exists(Application.persistentDataPath + "/GameData.dat")) { 
			FileStream fileStream = File.Open(Application.persistentDataPath + "/GameData.dat", FileMode.Open);
			BinaryReader reader = new BinaryReader(fileStream);
			int highscore = reader.ReadInt32();
			fileStream.Close();
			return highscore; 
		} else {
			// -1 marks a missing save file.
			return -1;
		}
	}

	/* 
	 * Executes the swipe in the up direction and calls
	 * AddTile in the up direction.
	 */
	private void UpSwipe(GameObject[,] board) {
		if (moveableList.Count != 0) {
			// The check methods list tiles nearest the destination edge first, so each target cell
			// is merged or already vacated before the next tile moves in.
			foreach(GameObject tile in moveableList) {
	    		// Create or merge at the target first, then remove the source; the cell is nulled
	    		// at once because Destroy only takes effect later in the frame.
	    		UpdateTile(Tile, tileBoard, positions, tile.GetComponent<TileClass>().boardX, tile.GetComponent<TileClass>().boardY - 1, tile.GetComponent<TileClass>().tileValue);
		        Destroy(board[tile.GetComponent<TileClass>().boardX, tile.GetComponent<TileClass>().boardY]);
		        board[tile.GetComponent<TileClass>().boardX, tile.GetComponent<TileClass>().boardY] = null;
		    	}
		}
		// A new tile comes in only after a real move. A moving tile makes every tile behind it in
		// its line move too, so the far edge keeps an empty cell for AddTile. The other three
		// swipes work the same way.
		if (moveableList.Count != 0) {	
			AddTile(Tile, tileBoard, positions, "up", nextTile.GetComponent<TileClass>().tileValue);	
			nextTile.GetComponent<TileClass>().UpdateNext();
		}
	}

	/* 
	 * Executes the swipe in the down direction and calls
	 * AddTile in the down direction.
	 */
	private void DownSwipe(GameObject[,] board) {
		if (moveableList.Count != 0) {
			foreach(GameObject tile in moveableList) {
	    		UpdateTile(Tile, tileBoard, positions, tile.GetComponent<TileClass>().boardX, tile.GetComponent<TileClass>().boardY + 1, tile.GetComponent<TileClass>().tileValue);
		        Destroy(board[tile.GetComponent<TileClass>().boardX, tile.GetComponent<TileClass>().boardY]);
		        board[tile.GetComponent<TileClass>().boardX, tile.GetComponent<TileClass>().boardY] = null;
		    	}
		}
		if (moveableList.Count != 0) {
			AddTile(Tile, tileBoard, positions, "down", nextTile.GetComponent<TileClass>().tileValue);
			nextTile.GetComponent<TileClass>().UpdateNext();
		}
	}

	/* 
	 * Executes the swipe in the right direction and calls
	 * AddTile in the right direction.
	 */
	private void RightSwipe(GameObject[,] board) {
		if (moveableList.Count != 0) {
			foreach(GameObject tile in moveableList) {
	    		UpdateTile(Tile, tileBoard, positions, tile.GetComponent<TileClass>().boardX + 1, tile.GetComponent<TileClass>().boardY, tile.GetComponent<TileClass>().tileValue);
		        Destroy(board[tile.GetComponent<TileClass>().boardX, tile.GetComponent<TileClass>().boardY]);
		        board[tile.GetComponent<TileClass>().boardX, tile.GetComponent<TileClass>().boardY] = null;
		    	}
		}
		if (moveableList.Count != 0) {
			AddTile(Tile, tileBoard, positions, "right", nextTile.GetComponent<TileClass>().tileValue);
			nextTile.GetComponent<TileClass>().UpdateNext();
		}
	}

	/* 
	 * Executes the swipe in the left direction and calls
	 * AddTile in the left direction.
	 */
	private void LeftSwipe(GameObject[,] board) {
		if (moveableList.Count != 0) {
			foreach(GameObject tile in moveableList) {
	    		UpdateTile(Tile, tileBoard, positions, tile.GetComponent<TileClass>().boardX - 1, tile.GetComponent<TileClass>().boardY, tile.GetComponent<TileClass>().tileValue);
		        Destroy(board[tile.GetComponent<TileClass>().boardX, tile.GetComponent<TileClass>().boardY]);
		        board[tile.GetComponent<TileClass>().boardX, tile.GetComponent<TileClass>().boardY] = null;
		    	}
		}
		if (moveableList.Count != 0) {
			AddTile(Tile, tileBoard, positions, "left", nextTile.GetComponent<TileClass>().tileValue);
			nextTile.GetComponent<TileClass>().UpdateNext();
		}
	}

	/* 
	 * This method checks if a swipe in the up direction is a valid move or not,
	 * and then adds the tiles that CAN actually move to the moveList.
	 */
	private void UpCheck(GameObject[,] board) {
		for (int x = 0; x < 4; x++) {
			// Row 0 cannot move up. A tile moves if the cell ahead is empty, holds an equal value,
			// or holds a tile already marked moveable; scanning away from the edge lets that last
			// test see marks from this pass.
			for (int y = 1; y < 4; y++) {
				if (board[x,y] == null) {
					continue;
				} else if (board[x,y-1] == null) {
					board[x,y].GetComponent<TileClass>().moveable = true;
					moveableList.Add(board[x,y]);
				} else if (board[x,y].GetComponent<TileClass>().tileValue == board[x,y-1].GetComponent<TileClass>().tileValue) {
					board[x,y].GetComponent<TileClass>().moveable = true;
					moveableList.Add(board[x,y]);
				} else if (board[x,y-1].GetComponent<TileClass>().moveable) {
					board[x,y].GetComponent<TileClass>().moveable = true;
					moveableList.Add(board[x,y]);
				}
			}
		}
	}

	/* 
	 * This method checks if a swipe in the down direction is a valid move or not,
	 * and then adds the tiles that CAN actually move to the moveList.
	 */
	private void DownCheck(GameObject[,] board) {
		for (int x = 0; x < 4; x++) {
			// Row 3 cannot move down, so the scan starts at row 2 and works back toward the top.
			for (int y = 2; y >= 0; y--) {
				if (board[x,y] == null) {
					continue;
				} else if (board[x, y+1] == null) {
					board[x,y].GetComponent<TileClass>().moveable = true;
					moveableList.Add(board[x,y]);
				} else if (board[x,y].GetComponent<TileClass>().tileValue == board[x,y+1].GetComponent<TileClass>().tileValue) {
					board[x,y].GetComponent<TileClass>().moveable = true;
					moveableList.Add(board[x,y]);
				} else if (board[x,y+1].GetComponent<TileClass>().moveable) {
					board[x,y].GetComponent<TileClass>().moveable = true;
					moveableList.Add(board[x,y]);
				}
			}
		}
	}

	/* 
	 * This method checks if a swipe in the right direction is a valid move or not,
	 * and then adds the tiles that CAN actually move to the moveList.
	 */
	private void RightCheck(GameObject[,] board) {
		for (int y = 0; y < 4; y++) {
			// Column 3 cannot move right, so the scan starts at column 2 and works leftward.
			for (int x = 2; x >= 0; x--) {
				if (board[x,y] == null) {
					continue;
				} else if (board[x+1, y] == null) {
					board[x,y].GetComponent<TileClass>().moveable = true;
					moveableList.Add(board[x,y]);
				} else if (board[x,y].GetComponent<TileClass>().tileValue == board[x+1,y].GetComponent<TileClass>().tileValue) {
					board[x,y].GetComponent<TileClass>().moveable = true;
					moveableList.Add(board[x,y]);
				} else if (board[x+1,y].GetComponent<TileClass>().moveable) {
					board[x,y].GetComponent<TileClass>().moveable = true;
					moveableList.Add(board[x,y]);
				}
			}
		}
	}
    
    /* 
	 * This method checks if a swipe in the left direction is a valid move or not,
	 * and then adds the tiles that CAN actually move to the moveList.
	 */
	private void LeftCheck(GameObject[,] board) {
		for (int y = 0; y < 4; y++) {
			for (int x = 1; x < 4; x++) {
				if (board[x,y] == null) {
					continue;
				} else if (board[x-1, y] == null) {
					board[x,y].GetComponent<TileClass>().moveable = true;
					moveableList.Add(board[x,y]);
				} else if (board[x,y].GetComponent<TileClass>().tileValue == board[x-1,y].GetComponent<TileClass>().tileValue) {
					board[x,y].GetComponent<TileClass>().moveable = true;
					moveableList.Add(board[x,y]);
				} else if (board[x-1,y].GetComponent<TileClass>().moveable) {
					board[x,y].GetComponent<TileClass>().moveable = true;
					moveableList.Add(board[x,y]);
				}
			}
		}
	}
	
	/* 
	 * This method checks to see what the current touch directions is at the beginning of the
	 * pan/swipe (specifically, whats the direction of the user's finger from when it first
	 * touched the screen to when it has moved a specific amount). After deciding what the 
	 * touch direction is, it will then call the Check(x) method to see if such a swipe
	 * is actually possible.
	 */
	private void CheckDirection(Touch t) {
		// Uses the touch's per-frame delta, not the distance from touchStart. An exact diagonal
		// sets "donothing" and marks no tiles.
		if (Mathf.Abs(t.deltaPosition.normalized.x) > Mathf.Abs(t.deltaPosition.normalized.y)) {
            if (t.deltaPosition.normalized.x > 0) {
                dir = "right";
                RightCheck(tileBoard);
            } else {
                dir = "left";
                LeftCheck(tileBoard);
            }
        } else if (Mathf.Abs(t.deltaPosition.normalized.x) < Mathf.Abs(t.deltaPosition.normalized.y)) {
            if (t.deltaPosition.normalized.y > 0) {
                dir = "up";
                UpCheck(tileBoard);
            } else {
                dir = "down";
                DownCheck(tileBoard);
            }
        } else {
            dir = "donothing";
        }
    }


//--------THESE FUNCTIONS ARE SUBSCRIBED TO THE C# EVENTS DEFINED IN UserInputHandler.cs-----------------------/


	private void PanBegin(Touch t, Vector2 movement) {
		touchStart = t.position;
	}

	private void PanHeld(Touch t) {
		Vector2 p = t.position;
		Vector2 delta;
		// Start minus current, so a finger moving up or right gives negative components.
		delta.x = touchStart.x - p.x;
		delta.y = touchStart.y - p.y;
        // The direction is picked once per pan, after 10 pixels of travel; PanEnd clears
        // checkOnce.
        if (delta.magnitude >= 10 && !checkOnce) {
			CheckDirection(t);
			checkOnce = true;
		}
		
		if (moveableList.Count != 0) {
			switch(dir) {
			case "up":
				foreach(GameObject tile in moveableList) {
					Vector3 curPos;
					// The tile follows the finger, clamped between its start and one moveFactorY
					// step. With deltaFactor 1 and moveFactorY 60, moving 30 pixels up puts it at
					// startY + 30 and 80 pixels up at startY + 60; pulling back below the start
					// pins it there.
					curPos = new Vector3(tile.transform.position.x, tile.GetComponent<TileClass>().startY - delta.y/deltaFactor, 0);
					if (curPos.y >= tile.GetComponent<TileClass>().startY + moveFactorY) {
						tile.transform.position = new Vector3(tile.transform.position.x, tile.GetComponent<TileClass>().startY + moveFactorY, 0);
					} else if (delta.y >= 0) {
						tile.transform.position = new Vector3(tile.transform.position.x, tile.GetComponent<TileClass>().startY, 0);
					} else {
						tile.transform.position = curPos;
					}
				}
				break;
			case "down":
				foreach(GameObject tile in moveableList) {
					Vector3 curPos;
					curPos = new Vector3(tile.transform.position.x, tile.GetComponent<TileClass>().startY - delta.y/deltaFactor, 0);
					if (curPos.y <= tile.GetComponent<TileClass>().startY - moveFactorY) {
						tile.transform.position = new Vector3(tile.transform.position.x, tile.GetComponent<TileClass>().startY - moveFactorY, 0);
					} else if (delta.y <= 0) {
						tile.transform.position = new Vector3(tile.transform.position.x, tile.GetComponent<TileClass>().startY, 0);
					} else {
						tile.transform.position = curPos;
					}
				}
				break;
			case "right":
				foreach(GameObject tile in moveableList) {
					Vector3 curPos;
					curPos = new Vector3(tile.transform.position.x - delta.x/deltaFactorX, tile.GetComponent<TileClass>().startY, 0);
					if (curPos.x >= tile.GetComponent<TileClass>().startX + moveFactorX) {
						tile.transform.position = new Vector3(tile.GetComponent<TileClass>().startX + moveFactorX, tile.transform.position.y, 0);
					} else if (delta.x >= 0) {
						tile.transform.position = new Vector3(tile.GetComponent<TileClass>().startX, tile.transform.position.y, 0);
					} else {
						tile.transform.position = curPos;
					}
				}
				break;
			case "left":
				foreach(GameObject tile in moveableList) {
					Vector3 curPos;
					curPos = new Vector3(tile.transform.position.x - delta.x/deltaFactorX, tile.GetComponent<TileClass>().startY, 0);
					if (curPos.x <= tile.GetComponent<TileClass>().startX - moveFactorX) {
						tile.transform.position = new Vector3(tile.GetComponent<TileClass>().startX - moveFactorX, tile.transform.position.y, 0);
					} else if (delta.x <= 0) {
						tile.transform.position = new Vector3(tile.GetComponent<TileClass>().startX, tile.transform.position.y, 0);
					} else {
						tile.transform.position = curPos;
					}
				}
				break;
			default:
				break;
			}
		}
	}

	private void PanEnd(Touch t) {
		if (moveableList.Count != 0) {
			// Only the first listed tile decides. More than half a move step (30 on y, 32.5 on x
			// with the Start values) commits the swipe; otherwise every listed tile snaps back.
			if (moveableList[0].transform.position.y > moveableList[0].GetComponent<TileClass>().startY + moveFactorY/2 ||
				moveableList[0].transform.position.x > moveableList[0].GetComponent<TileClass>().startX + moveFactorX/2 ||
				moveableList[0].transform.position.y < moveableList[0].GetComponent<TileClass>().startY - moveFactorY/2 ||
				moveableList[0].transform.position.x < moveableList[0].GetComponent<TileClass>().startX - moveFactorX/2) {
		    	touchStart = new Vector2(0,0);
		    	switch(dir) {
				case "up":
					UpSwipe(tileBoard);
					break;
				case "down":
					DownSwipe(tileBoard);
					break;
				case "right":
					RightSwipe(tileBoard);
					break;
				case "left":
					LeftSwipe(tileBoard);
					break;
				default:
					break;
				}
			} else {
				if (moveableList.Count != 0) {
					touchStart = new Vector2(0, 0);
					foreach(GameObject tile in moveableList) {
						tile.transform.position = new Vector3(tile.GetComponent<TileClass>().startX, tile.GetComponent<TileClass>().startY, 0);
					}
				}
			}
		}
		// Cleared on every release so the next pan picks a fresh direction and the moveable test
		// in the check methods sees no stale marks.
		checkOnce = false;
		if (moveableList.Count != 0) {
			foreach(GameObject tile in moveableList) {
				tile.GetComponent<TileClass>().moveable = false;
			}
		}
		moveableList.Clear();
	}
//---END FUNCTIONS SUBSCRIBED TO C# EVENTS ---------------------------------/

    /*
     *  When a new tile is needed to be generated on the gameboard, 
     *  this method will place it on the side of the board that the user chose to move,
     *  with the value that is stored in the "nextTile" variable.
     *  input: dir
     *  input: value
     */
	private void AddTile(GameObject tile, GameObject[,] board, float[,] positions, string dir, int value) {
		List<int> avail = new List<int>();
		// New tiles enter on the side opposite the swipe: a left swipe fills column 3, an up swipe
		// row 3, and so on.
		switch(dir) {
		case "left":
			for (int y = 0; y < 4; y++) {
				if (board[3, y] == null) {
					avail.Add(y);
				}
			}
			// Random.Range(0, 0) returns 0, so an empty avail would throw here; swipes only call
			// this after a move has freed an edge cell.
			int newY = Random.Range(0, avail.Count);
			UpdateTile(tile, board, positions, 3, avail[newY], value);
			break;
		case "right":
			for (int y = 0; y < 4; y++) {
				if (board[0, y] == null) {
					avail.Add(y);
				}
			}
			newY = Random.Range(0, avail.Count);
			UpdateTile(tile, board, positions, 0, avail[newY], value);
			break;
		case "up":
			for (int x = 0; x < 4; x++) {
				if (board[x, 3] == null) {
					avail.Add(x);
				}
			}
			int newX = Random.Range(0, avail.Count);
			UpdateTile(tile, board, positions, avail[newX], 3, value);
			break;
		case "down":
			for (int x = 0; x < 4; x++) {
				if (board[x, 0] == null) {
					avail.Add(x);
				}
			}
			newX = Random.Range(0, avail.Count);
			UpdateTile(tile, board, positions, avail[newX], 0, value);
			break;
		default:
			break;
		}
		avail.Clear();
		// Tells Update to recount tiles for the game-over check.
		needTileCount = true;
	}

	/****************	END SWIPE/PAN FUNCTIONS		 *********************/
/* *****************************************************/

	/* Subscribes several functions to events in the C# class UserInputHandler.cs
	 * this allows for gameplay mechanics to occur only when a touch event is detected.
	 * When an event is received from "OnPanBegan", "OnPanHeld", or "OnPanEnded", the 
     * function subscribed to that specific event will automatically be called.
	 */
	void OnEnable() {
		UserInputHandler.OnPanBegan += PanBegin;
		UserInputHandler.OnPanHeld  += PanHeld;
		UserInputHandler.OnPanEnded += PanEnd;
	}

	/*
	 * This method check is the player can continue to move in any direction
	 * on the board or not.
	 */
	private bool GameOverCheck() {
		// Precondition: all 16 cells hold tiles, which Update ensures before calling. The first
		// loops compare neighbours along the second index, the second loops along the first; any
		// equal pair means a merge is still possible.
		for (int x = 0; x < 3; x++) {
			for (int y = 0; y < 4; y++) {
				if (tileBoard[y,x].GetComponent<TileClass>().tileValue == tileBoard[y,x+1].GetComponent<TileClass>().tileValue) {
					return false;
				}
			}
		}
		for (int y = 0; y < 4; y++) {
			for (int x = 0; x < 3; x++) {
				if (tileBoard[x,y].GetComponent<TileClass>().tileValue == tileBoard[x+1,y].GetComponent<TileClass>().tileValue) {
					return false;
				}
			}
		}
		return true;
	}

	/* 
	 * This method calculates the score of the player once GameOver state has been reached.
	 */
	public int ScoreCalc() {
		int score = 0;
		for (int y = 0; y < 4; y++) {
			for (int x = 0; x < 4; x++) {
				// scoreList is indexed by tileValue, so it needs an entry for every value a tile
				// can reach; every cell must be filled.
				score += scoreList[tileBoard[x,y].GetComponent<TileClass>().tileValue];
			}
		}
		return score;
	}


    /*
     *  Start is called before the first frame update.
     *  Here, the program is setting how much you have to pan/swipe to 
     *  trigger a move event, the initial preload image, and then
     *  initializes and fills the gameboard.
     */
	void Start() {
		
		// These values are what control how far you have to swipe/pan to
		// have a succesful swipe movement.
		moveFactorY = 60;
		moveFactorX = 65;

		// "Speed" of the touch movement. A higher delta factor might
		// produced "Jerkier" movement due to the deltaPosition variable
		// (the variable that calculates how far the user has panned/swiped
		// the Y or X axis) covering a lot more pixels per movement, since
		// it may look continuous, but in actuality is just a lot of pixels
		// moved per touch frame.
		deltaFactor = 1;
		deltaFactorX = .5f; // x direction normalized speed was lower than Y, increased

		// -1 when no save file exists yet.
		savedHighscore = Load();

		needTileCount = true;
		// initialize the game data
		isGameOver = false;
		nextTile = GameObject.Find("NextTile");
		// The first next tile is 0, 1 or 2; UpdateNext keeps later ones in that range.
		nextTileValue = Random.Range(0,3);
		nextTile.GetComponent<TileClass>().tileValue = nextTileValue;
		nextTile.GetComponent<TileClass>().ChangeSprite(nextTile.GetComponent<TileClass>().tileValue);
		// positions must be filled before NewPuzzle, because UpdateTile places tiles from it.
		posCalc(positions, Tile);	
		NewPuzzle(tileBoard, positions);
	}

	/*
	 *  Called only once per frame, it checks to see if the score needs to be 
	 *	recalculated. If it does, and the game is over, it will do so.
	 */
	void Update() {
		// needTileCount is cleared after one check whether or not the board is full; only AddTile
		// raises it again.
		if(needTileCount) {
			tilesForGameover = GameObject.FindGameObjectsWithTag("GameTile");
			// isGameOver keeps this from saving and rewriting the texts more than once.
			if (tilesForGameover.Length == 16 && !isGameOver) {
				if (GameOverCheck()) {
		        	isGameOver = true;
                    int score = ScoreCalc();
					Debug.Log("Score: " + ScoreCalc());
		            curScoreText.text = "Score:\n " + ScoreCalc().ToString();
		            highscoreText.text = FindHighscore(score, savedHighscore);
		        }
		        needTileCount = false;	
		    }
		    needTileCount = false;
		}
	}
}
