/*
 * Shared game state lives in static fields that Block, Boll and Move read and write, so Start
 * resets them whenever the scene loads. Update derives Rank from Combo, refreshes the texts, the
 * gauge and the meat sprite, runs both camera shakes, starts the music once Play is set, sets
 * Down[11] when every column is grounded, and ends play at zero HP. pause and resume switch the
 * listed scripts on active objects, and restart resumes before reloading the scene.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Flags : MonoBehaviour {
	
	public static float Rank = 0.5f;
	
	public static bool Bollset;
	public static int HP = 5;
	
	public static int Shake;
	public static int Shake2;
	public GameObject cam;
	public GameObject cam2;
	
	
	/// <summary>
	/// Down[0..10] mark columns x=-5..5 that have a block on BlockGuard, and Down[11] becomes 1
	/// only when all eleven are set; Crush counts the blocks cleared in each column.
	/// </summary>
	public static int [] Down = new int[12];
	public static int [] Crush = new int[11];
	
	public static int time;
	
	public GameObject Gage;
	public GameObject Meat;
	public Sprite [] MeatSpr;
	

	public Text scoretext;
	public Text HPtext;
	public Text Combotext;

	public static int Combo;
	public static float ComboGage;
	public static int Score;
	
	public static bool Begin;
	public static bool Ressult;
	public static float MaxCombo;
	public static bool Play;
	
	public AudioSource Intro;
	public AudioClip IntroClip;
	public AudioSource Loop;
	
	public static bool PauseSet;
	
	public GameObject Blackout;
	
	private bool pausing;
	
	public GameObject title;
	public GameObject rogo;
	
	public static bool Voice = true;
	
	private int t;
	
	public virtual void  Start (){
		HP = 5;
		Rank = 0.5f;
		Shake = 0;
		Shake2 = 0;
		time = 0;
		for (var i = 0; i < 11; i++) 
		{
			Down[i] = 0;
			Crush[i] = 0;
		}
		Down[11] = 0;
		Combo = 0;
		MaxCombo = 0;
		ComboGage = 0;
		Score = 0;
		Begin = false;
		Ressult = false; 
		
		Play = false;
		
		PauseSet = false;
		
		at = (float)AudioSettings.dspTime;
	}
	
	private float at;
	
	public virtual void  Update (){
		if(Combo>MaxCombo)MaxCombo = Combo;
		scoretext.text = Score.ToString();
		HPtext.text = HP.ToString();
		Combotext.text = Combo.ToString();
		float comb = Combo;
		// Rank rises by 0.005 per combo step from 0.5 and caps at 1.5 at combo 200; combo 40 gives
		// 0.7.
		Rank = 0.5f + comb/200;
		if(Rank>1.5f)Rank = 1.5f;
		
		if(Play) t++;
		
		// On the tenth counted frame the intro is scheduled on the DSP clock and the loop at the
		// end of IntroClip, so the two join without a gap.
		if(t==10){
			at = (float)AudioSettings.dspTime;
			Intro.PlayScheduled(at);
			Loop.PlayScheduled(at+IntroClip.length);
		}
		
		 // The meat bobs 0.1 around y=-2.55, taking one cycle per 360 frames of t.
		 var k = -2.55f + Mathf.Sin (t*Mathf.Deg2Rad) * 0.1f;
		 Vector3 meatPos = Meat.transform.position;
		 meatPos.y = k;
		 Meat.transform.position = meatPos;
		 
		 // Only HP 4, 2 and 1 change the sprite; any other value keeps the last one set.
		 if(HP==4)Meat.GetComponent<SpriteRenderer>().sprite = MeatSpr [0];
		 if(HP==2)Meat.GetComponent<SpriteRenderer>().sprite = MeatSpr [1];
		 if(HP==1)Meat.GetComponent<SpriteRenderer>().sprite = MeatSpr [2];
		
		if(Shake2>0){
			Shake2--;
			cam2.transform.localPosition = new Vector3(Random.Range(-10,11)*0.03f,Random.Range(-10,11)*0.02f,0);
		}else cam2.transform.localPosition = new Vector3(0,0,0);
		
		if(Shake>0){
			Shake--;
			cam.transform.localPosition = new Vector3(Random.Range(-10,11)*0.05f,Random.Range(-10,11)*0.02f,-10);
		}else cam.transform.localPosition = new Vector3(0,0,-10);
		
		
		var TD = 0;
		for (var j = 0; j < 11; ++j)TD+=Down[j];
		if(TD==11)Down[11]=1;else Down[11]=0;
		
		// Each frame drains the gauge by one, so a chain breaks 300 frames after the last clear; a
		// gauge of 150 draws the bar at half width.
		if(ComboGage>0)ComboGage-=1 ;else Combo = 0;
		
		var scale = ComboGage/300;
		var val = Gage.transform.localScale;
		val.x = scale;
		Gage.transform.localScale = val;
		
		// Ressult makes every Block burst and every Boll destroy itself in their own Update.
		if(HP==0){
			Begin = false;
			Ressult = true;
		}
		
		// Escape works only while PauseSet is true, and pausing flips after the call so the next
		// press does the opposite.
		if(Input.GetKeyDown("escape") && PauseSet){
			if(!pausing){
				print("stop");
				pause();
				
			}else{
				resume();
			}
			pausing = !pausing;
		}
		
	}
	
	/// <summary>
	/// For each active object it sets timeScale to 0, shows Blackout and disables any Back, Block,
	/// Boll, Effect, Move, ResultScreen or Spawner component.
	/// </summary>
	public virtual void  pause (){//ポーズ処理
		GameObject[] obj = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		var n = obj.Length;
		
		for (var i = 0; i < n; i++) {
			if (obj[i].activeInHierarchy) {
				Blackout.SetActive(true);
				Time.timeScale = 0;
				if (obj[i].GetComponent<Back>() != null) obj[i].GetComponent<Back>().enabled = false;
				if (obj[i].GetComponent<Block>() != null) obj[i].GetComponent<Block>().enabled = false;
				if (obj[i].GetComponent<Boll>() != null) obj[i].GetComponent<Boll>().enabled = false;
				if (obj[i].GetComponent<Effect>() != null) obj[i].GetComponent<Effect>().enabled = false;
				if (obj[i].GetComponent<Move>() != null) obj[i].GetComponent<Move>().enabled = false;
				if (obj[i].GetComponent<ResultScreen>() != null) obj[i].GetComponent<ResultScreen>().enabled = false;
				if (obj[i].GetComponent<Spawner>() != null) obj[i].GetComponent<Spawner>().enabled = false;
				if (obj[i].GetComponent<Effect>() != null) obj[i].GetComponent<Effect>().enabled = false;
			}
		}
		
	}

	public virtual void  resume (){//ポーズ解除
		GameObject[] obj = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		var n = obj.Length;
		for (var i = 0; i < n; i++) {
			if (obj[i].activeInHierarchy) {
				Blackout.SetActive(false);
				Time.timeScale = 1;
				if (obj[i].GetComponent<Back>() != null) obj[i].GetComponent<Back>().enabled = true;
				if (obj[i].GetComponent<Block>() != null) obj[i].GetComponent<Block>().enabled = true;
				if (obj[i].GetComponent<Boll>() != null) obj[i].GetComponent<Boll>().enabled = true;
				if (obj[i].GetComponent<Effect>() != null) obj[i].GetComponent<Effect>().enabled = true;
				if (obj[i].GetComponent<Move>() != null) obj[i].GetComponent<Move>().enabled = true;
				if (obj[i].GetComponent<ResultScreen>() != null) obj[i].GetComponent<ResultScreen>().enabled = true;
				if (obj[i].GetComponent<Spawner>() != null) obj[i].GetComponent<Spawner>().enabled = true;
				if (obj[i].GetComponent<Effect>() != null) obj[i].GetComponent<Effect>().enabled = true;
			}
		}
	}
	
	public virtual void  GameStart (){//Playボタンの実装
		Play = true;
		title.SetActive(false);
		rogo.SetActive(false);
	}
	
	public virtual void  Exit (){//Exitボタンの実装
		Application.Quit();
	}
	
	/// <summary>
	/// resume runs first so timeScale is back at 1 before scene "1" loads.
	/// </summary>
	public virtual void  restart (){//やり直す
		resume();
		Application.LoadLevel("1");
	}
}
