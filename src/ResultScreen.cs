/*
 * Shows the final results once Flags.Ressult is set: the board slides to x = 0, then score and max
 * combo count up to their Flags values, and a Jump press after that fades to black and loads scene
 * "1".
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ResultScreen : MonoBehaviour {
	int score;
	int combo;
	//最終結果
	public GameObject Bord;
	public Text scoret;
	public Text Combot;
	private int t;
	public GameObject Texts;
	private bool finish;
	public Image Blackout;
	public AudioClip Voice;
	public GameObject Block;

	public virtual void Start () {
	}
	
	public virtual void Update () {
		if (Flags.Ressult) {
			Ressult();
		}
	}

	public virtual void Ressult () {
		
		this.Block.SetActive(false);
		
		//ボードを画面の真ん中へ
		Vector3 bordPos = Bord.transform.localPosition;
		bordPos.x += (0-bordPos.x)*0.1f;
		Bord.transform.localPosition = bordPos;
		//ボードが止まったら
		if (Bord.transform.localPosition.x > -0.1f) {
			//テキスト表示
			Texts.SetActive(true);
			// t is 0 only on the first frame after the board arrives, so the voice plays once.
			if (t == 0) {
				if (Flags.Voice) {
	GameObject.Find("Ch3").GetComponent<AudioSource>().clip = Voice;
	GameObject.Find("Ch3").GetComponent<AudioSource>().volume = 0.1f;
	GameObject.Find("Ch3").GetComponent<AudioSource>().Play();
				}
			}
			//経過時間
			t++;
			if (t > 20) {
				if (combo < Flags.MaxCombo) {
					combo++;
				}
				if (score < Flags.Score) {
					score++;
				}
				// Adds 1, then 10% of the gap, truncated: toward 100, score goes 0, 1, 10; the +1
				// keeps it moving when truncation adds nothing.
				combo = (int)(combo + (Flags.MaxCombo-combo)*0.1f);
				score = (int)(score + (Flags.Score-score)*0.1f);
				// A press before score reaches its target only snaps both values to their targets.
				if (Input.GetButtonDown("Jump")) {
					if (score == Flags.Score) {
						finish = true;
					} else {
					combo = (int)Flags.MaxCombo;
					score = Flags.Score;
					}
				}
				if (finish) {
					//ブラックアウト演出
					float a = Blackout.color.a+(1-Blackout.color.a)*0.05f;
					Color col = Blackout.color;
					col.a = a;
					Blackout.color = col;
					//消えたらタイトルに戻る
					if (Blackout.color.a > 0.99f) {
						Application.LoadLevel("1");
					}

				}
				//テキスト変わる
				scoret.text = score.ToString();
				Combot.text = combo.ToString();
			}
		}
	}

}
