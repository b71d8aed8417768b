/*
 * An admin instance fills a 21 by 60 grid of Tile copies under itself at start; any other instance
 * pulses its x and y scale with a sine of its frame count.
 */
using UnityEngine;

[System.Serializable]
public class Back : MonoBehaviour {
	
	public bool admin;
	public GameObject Tile;
	public int FrameCount;
	public float PhaseOffset;

	public virtual void  Start (){
		if(admin){
			for(int i=0;i<21;i++){
				for(int j=0;j<60;j++){
					var x =	Instantiate(Tile,transform.position + (Vector3)new Vector2(i-10,j-15.5f),Quaternion.identity) as GameObject;
					x.transform.parent = this.transform;
				}
			}
		}
	}
	
	public virtual void  Update (){
		if(!admin){
			FrameCount++;
			// The angle advances two degrees per frame, so one cycle takes 180 frames; PhaseOffset
			// shifts it in degrees.
			float l = Mathf.Sin((FrameCount*2-PhaseOffset)*Mathf.PI/180);
			transform.localScale = new Vector3(l,l,0);
		}
	}
}
