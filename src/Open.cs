/*
 * Plays the opening sequence once Flags.Play is set: every frame Play adds the frame time to AT
 * and compares it with fixed second marks, so each effect starts at its mark and most keep running
 * afterwards. Moves are eased by adding a fixed fraction of the remaining gap each frame. At 25 s
 * it sets Flags.Begin and Flags.PauseSet and disables itself, which stops Update.
 */
using UnityEngine;
using UnityEngine.UI;

//開始時演出

[System.Serializable]
public class Open : MonoBehaviour {

#region 変数
	public GameObject MainCamera;
	public GameObject WitchCamera;
	public GameObject Shutter;
	public GameObject Shutter2;
	public GameObject Hunger;
	public GameObject Player;
	public GameObject Window2;
	public GameObject Window3;
	public GameObject Witch;
	public GameObject Text;
	public GameObject Block;
	public AudioClip Voice;
	public GameObject ROGO1;
	public GameObject ROGO2;
	public GameObject ROGO3;
	/// <summary>
	/// Camera pitch in degrees, starting at 0 and eased toward -30.
	/// </summary>
	private float ang;
	private float AT1;
	private float AT2;
	/// <summary>
	/// Seconds since Play first ran, summed from Time.deltaTime, so time spent waiting for
	/// Flags.Play is not counted.
	/// </summary>
	private float AT;
	private bool v;
#endregion

#region 起動時
	public virtual void Start () {
		//現在時間を取得
		AT1 = (float)AudioSettings.dspTime;
		AT = 0;
	}
#endregion

#region 更新処理

	public virtual void Update () {
		//GameManagerのフラグがたったら
		if (Flags.Play) {
			//演出開始
			Play();
		}
	}

#endregion

#region 演出

	public virtual void Play () {
		//現在時間
		AT2 = (float)AudioSettings.dspTime;
	//経過時間計算
		AT += Time.deltaTime;
		//シャッター動かす
		Vector3 shutterPos = Shutter.transform.localPosition;
		// Adds 0.5% of the gap to 20 each frame: from 0 the y goes 0.1, then 0.1995, approaching
		// 20 without reaching it.
		shutterPos.y += (20-shutterPos.y)*0.005f;
		Shutter.transform.localPosition = shutterPos;
		Vector3 shutter2Pos = Shutter2.transform.localPosition;
		// The second shutter mirrors the first across y = 0.
		shutter2Pos.y = -Shutter.transform.localPosition.y;
		Shutter2.transform.localPosition = shutter2Pos;
	//カメラ回転
		ang += (-30-ang)*0.01f;
		Vector3 camAngles = WitchCamera.transform.localEulerAngles;
		camAngles.x = ang;
		WitchCamera.transform.localEulerAngles = camAngles;
	//カメラ近づける
		Vector3 camPos = WitchCamera.transform.localPosition;
		camPos.z += (-10-camPos.z)*0.01f;
		WitchCamera.transform.localPosition = camPos;

	//5秒経ったら
		if (AT > 5){
			//ロゴ1を表示
		if (AT < 7)ROGO1.transform.localScale += (new Vector3(1.0f,1.0f,1.0f)-ROGO1.transform.localScale)*0.5f;
	}
	//7秒経ったら
		if (AT > 7){
			//ロゴ1を消す
			ROGO1.transform.localScale += (new Vector3(0.0f,2.0f,1.0f)-ROGO1.transform.localScale)*0.5f;
	}
	//8秒経ったら
		if (AT > 8){
			//ロゴ2を表示
		if (AT < 10)ROGO2.transform.localScale += (new Vector3(1.0f,1.0f,1.0f)-ROGO2.transform.localScale)*0.5f;
	}
	//10秒経ったら
		if (AT > 10){
			//ロゴ2を消す
			ROGO2.transform.localScale += (new Vector3(0.0f,2.0f,1.0f)-ROGO2.transform.localScale)*0.5f;
	}
	//12,3秒経ったら
		if (AT > 12.3f){
			//ハンガーを動かす
		if (AT < 15) {
			Vector3 hungerPos = Hunger.transform.localPosition;
			hungerPos.x += (0-hungerPos.x)*0.05f;
			Hunger.transform.localPosition = hungerPos;
		}
	}
	//15秒経ったら
		if (AT > 15){
			//ハンガーを切り離し
			Player.transform.parent = null;
			//ちゃんと位置を修正（直接下げられないので）
			Vector3 playerPos = Player.transform.position;
			// Runs every frame after 15 s; with the parent cleared, the player's world x is held
			// at 0.
			playerPos.x = 0;
			Player.transform.position = playerPos;
			//HANGを元の位置へ戻す
			Vector3 hungerBackPos = Hunger.transform.localPosition;
			hungerBackPos.x += (-11-hungerBackPos.x)*0.05f;
			Hunger.transform.localPosition = hungerBackPos;
	}
	//17秒経ったら
		if (AT > 17){
			//大We消す
			Window2.transform.localScale += (new Vector3(1.0f,1.0f,1.0f)-Window2.transform.localScale)*0.05f;
	}
	//18秒経ったら
		if (AT > 18){
			//カメラ移動
			Vector3 mainCamPos = MainCamera.transform.localPosition;
			mainCamPos.x += (4-mainCamPos.x)*0.1f;
			MainCamera.transform.localPosition = mainCamPos;
	}
	//21秒経ったら
		if (AT > 21){
			//小We消す
			Window3.transform.localPosition += (-Window3.transform.localPosition)*0.1f;
	}
	//22秒経ったら
		if (AT > 22){
			//テキスト
			Text.SetActive(true);
			// A factor of 0.5 halves the remaining gap each frame, so from 0 the scale goes 0.5,
			// 0.75, 0.875, as with the logos.
			Witch.transform.localScale += (new Vector3(1.0f,1.0f,1.0f)-Witch.transform.localScale)*0.5f;
	}
	//23秒経ったら
		if (AT > 23){
			//ブロック表示
		this.Block.SetActive(true);
	}
		// The voice needs ROGO3's x scale to be exactly 0, which stops holding once it grows after
		// 24 s, and v limits it to one play; PlayScheduled starts it one DSP-clock second after
		// AT2.
		if (AT > 22.5f){
			//ボイス再生
			if (ROGO3.transform.localScale.x == 0)
			if (Flags.Voice && v == false) {
				GameObject.Find("Ch3").GetComponent<AudioSource>().clip = Voice;
				GameObject.Find("Ch3").GetComponent<AudioSource>().PlayScheduled(AT2+1);
				v = true;
			}
	}
		if (AT > 24){
			//ロゴ3を表示
			ROGO3.transform.localScale += (new Vector3(2.0f,2.0f,1.0f)-ROGO3.transform.localScale)*0.5f;
	}
	//25秒経ったら
		if (AT > 25){
			//ロゴ3を消す
			ROGO3.transform.localScale = new Vector3(0.0f,0.0f,1.0f);
			//フラグ立てる
		Flags.Begin = true;
		Flags.PauseSet = true;
		//終了
		enabled = false;
	}

	}

#endregion
}
