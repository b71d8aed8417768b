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
}
