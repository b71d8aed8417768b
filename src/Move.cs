using UnityEngine;
[System.Serializable]
public class Move : MonoBehaviour {
	public GameObject Arm;
	public GameObject Arm2;
	public GameObject ArmCol;
	public GameObject Hanger;
	public GameObject Line;
	private int swingtime;
	private GameObject boll;
	
	public virtual void  Start (){
	}
	
	public virtual void  Update (){
		if(boll == null) boll = GameObject.Find("Boll");
		if(Flags.Begin){
			Vector3 pos = transform.position;
			if(Input.GetKeyDown("left") && pos.x > -5) pos.x--;
			if(Input.GetKeyDown("right") && pos.x < 5) pos.x++;
			transform.position = pos;
		}
		// While Bollset the arm carries the ball, also during the opening.
		if(Flags.Bollset && boll != null) boll.transform.position = ArmCol.transform.position;
		// Jump lets the held ball go toward the blocks at the speed Boll keeps it at.
		if(Flags.Begin && Input.GetButtonDown("Jump") && Flags.Bollset && boll != null){
			boll.GetComponent<Rigidbody2D>().isKinematic = false;
			boll.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -15*Flags.Rank);
			Flags.Bollset = false;
			swingtime = 10;
		}
		// The arm turns about z for swingtime frames, then is set back.
		if(swingtime > 0){
			swingtime--;
			Arm.transform.localEulerAngles = new Vector3(0, 0, swingtime*9);
		}
	}
}
