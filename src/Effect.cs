/*
 * Plays SE once at start; for type 0 it shows the next sprite of spr every wait+1 frames, and past
 * sprlim sets deth to dtime so the scale starts easing toward corpse with z forced to 0.
 */
using UnityEngine;

[System.Serializable]
public class Effect : MonoBehaviour {
	public int type;
	public int mode;
	public Sprite [] spr;
	public int sprnum;
	public int sprlim;
	public float dtime;
	public Vector2 corpse;
	public int wait;
	public AudioClip SE;
	public string Ch;
	

	private int f;
	private int f2;
	private float t;
	
	private float deth;
	
	
	public Effect(){
		dtime = 1;
		wait = 3;
	}
	
	public virtual void  Start (){
		if(SE != null){
			GameObject.Find(Ch).GetComponent<AudioSource>().clip = SE;
			GameObject.Find(Ch).GetComponent<AudioSource>().Play();
		}
	}
	
	public virtual void  Update (){
		if(type == 0){
			if(f>wait){
				if(sprnum>sprlim) deth = dtime; else{
					
					GetComponent<SpriteRenderer>().sprite = spr[sprnum];
					sprnum++;
					f = 0;
				}
			}
		}
		Vector3 Vvec = corpse;
		Vvec.z = 0;
		
		// Each frame closes the fraction deth of the gap; once scale.z drops below 0.1 the object
		// is destroyed.
		transform.localScale += (Vvec - transform.localScale) * deth;
		if(deth>0)
			if(transform.localScale.z < 0.1f) Destroy(this.gameObject);
		f++;
		t+=Time.deltaTime;

	}
}
