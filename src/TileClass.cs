/*
 * Holds a tile's value, board cell and start position; ChangeSprite shows the sprite whose list
 * index equals the value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TileClass : MonoBehaviour
{

	public int tileValue;
	public List<Sprite> sprites;
	public bool moveable;
	public float startX;
	public float startY;
	public int boardX;
	public int boardY;
	

	void Start()
	{
		moveable = false;
	}

	public void ChangeSprite(int index) {
		gameObject.GetComponent<SpriteRenderer>().sprite = sprites[index];
	}

	public void UpdateNext() {
		int val;
		// Rerolls until the value differs, so from 1 only 0 or 2 can result.
		do {val = Random.Range(0,3);} while (val == tileValue);
		tileValue = val;
		ChangeSprite(tileValue);
	}

	public void DestroySelf() {
		Destroy(this.gameObject);
	}

}
