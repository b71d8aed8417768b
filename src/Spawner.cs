/*
 * Builds a 5-by-11 grid of blocks at startup and later drops extra blocks into the columns counted
 * in Flags.Crush; Block needs at least three prefabs, for types 0 to 2.
 */
using UnityEngine;

[System.Serializable]
public class Spawner : MonoBehaviour {
	//ブロック
	public GameObject[] Block;

	//起動時
	public virtual void Start () {
		// Starts all 0, so the bottom row avoids type 0 and alternates 1 and 2.
		int[] belowRow = new int[11];
		for(int row = 0; row < 5; row++) {
			int[] currentRow = new int[11];
			for(int x = -5; x < 6; x++) {
				int index = x+5;
				int left = 0;
				if (index > 0) left = currentRow[index-1];
				int below = belowRow[index];
				// Each case picks a type unlike both the left and the lower neighbours.
				if (left == 0) {
					if (below == 0) currentRow[index] = rand(1, 2);
					if (below == 1) currentRow[index] = rand(2, 2);
					if (below == 2) currentRow[index] = rand(1, 1);
				}
				if (left == 1) {
					if (below == 0) currentRow[index] = rand(2, 2);
					if (below == 1) currentRow[index] = rand(0, 2);
					if (below == 2) currentRow[index] = rand(0, 0);
				}
				if (left == 2) {
					if (below == 0) currentRow[index] = rand(1, 1);
					if (below == 1) currentRow[index] = rand(0, 0);
					if (below == 2) currentRow[index] = rand(1, 0);
				}
				// The leftmost cell first passes the left == 0 case and is overwritten here,
				// avoiding only the cell below.
				if (index == 0) {
					if (below == 0) currentRow[index] = rand(1, 2);
					if (below == 1) currentRow[index] = rand(0, 2);
					if (below == 2) currentRow[index] = rand(0, 1);
				}
				GameObject block = (GameObject)Instantiate(Block[currentRow[index]], transform.position + (Vector3)new Vector2(x, row + 2), Quaternion.identity);
				block.transform.parent = transform;
			}
			belowRow = currentRow;
		}
	}

	public virtual void Update () {
//-------潰れるブロックの生成-------
		Flags.time--;
		// Flags.time is not reset here, so once negative every frame spawns pending Crush counts,
		// stacked upward from 8 units above the spawner, then clears them.
		if (Flags.time < 0) {
			for (int A = 0; A < 11; A++) {
				if (Flags.Crush[A] > 0) {
					for (int B = 0; B < Flags.Crush[A]; B++) {
						GameObject crushBlock = (GameObject)Instantiate(Block[Random.Range(0, 3)], transform.position + (Vector3)new Vector2(A-5, B+8), Quaternion.identity);
						crushBlock.transform.parent = transform;
					}
					Flags.Crush[A] = 0;
				}
			}
		}
	}

    public virtual int rand (int a, int b) {
		int result;
		if (Random.Range(0, 2) != 0) {
			result = a;
		} else {
			result = b;
		}
		return result;
	}

}
