/*
 * The ball sets Flags.Bollset at start and again when it enters an Arm trigger, turning kinematic
 * so the arm can carry it. Entering a p trigger costs one HP, clears the combo and plays sounds.
 * Each collision resets speed from Flags.Rank, and hits on A, B or G blocks mark them Broken on
 * alternate collisions.
 */
using UnityEngine;
[System.Serializable]
public class Boll : MonoBehaviour {
	public int bound;
	public AudioClip SE;
	public AudioClip [] Voice;
	public string Ch;
	private Vector3 Mpos;
	
	public virtual void  Start (){
		Flags.Bollset = true;
	}
	
	public virtual void  Update (){
		if(Flags.Ressult) Destroy (this.gameObject);
	}
	
	public virtual void  OnTriggerEnter2D ( Collider2D obj  ){
		if(obj.gameObject.tag=="Arm"){
			Flags.Bollset = true;
			GetComponent<Rigidbody2D>().isKinematic = true;
		}
		if(obj.gameObject.tag=="p"){
			Flags.Shake = 20;
			Flags.HP--;
			Flags.Combo = 0;
			Flags.ComboGage = 0;
			
			GameObject.Find(Ch).GetComponent<AudioSource>().clip = SE;
			GameObject.Find(Ch).GetComponent<AudioSource>().Play();
			if(Flags.Voice){
				// Integer Random.Range leaves out its upper bound, so Voice[0], Voice[1] or
				// Voice[2] plays; Voice needs three clips.
				GameObject.Find("Ch3").GetComponent<AudioSource>().clip = Voice[Random.Range(0,3)];
				GameObject.Find("Ch3").GetComponent<AudioSource>().Play();
			}
		}
	}
	
	public virtual void  FixedUpdate (){
		Vector3 val = transform.position;
		// The test fails only for x within -6..6 and y exactly -8; there the ball returns to the
		// last stored position and both velocity parts shrink by 0.7.
		if(val.x>6 || val.x<-6 ||val.y>-8 || val.y<-8){
			Mpos = val;
		}else{
			transform.position = Mpos;
			float velx = GetComponent<Rigidbody2D>().velocity.x*0.7f;
			Vector2 val2 = GetComponent<Rigidbody2D>().velocity;
			val2.x = velx;
			GetComponent<Rigidbody2D>().velocity = val2;
			
			float vely = GetComponent<Rigidbody2D>().velocity.y*0.7f;
			Vector2 val3 = GetComponent<Rigidbody2D>().velocity;
			val3.y = vely;
			GetComponent<Rigidbody2D>().velocity = val3;
		}

	}
	
	public virtual void  OnCollisionEnter2D ( Collision2D obj  ){
		// With Rank 0.5 the speed becomes 7.5; any component under 5 in size is then tripled and
		// scaled by Rank again.
		GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity.normalized*15*Flags.Rank;
		if(Mathf.Abs(GetComponent<Rigidbody2D>().velocity.y) < 5){
			float veli = GetComponent<Rigidbody2D>().velocity.y*3*Flags.Rank;
			Vector2 val = GetComponent<Rigidbody2D>().velocity;
			val.y = veli;
			GetComponent<Rigidbody2D>().velocity = val;
		}
		if(Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) < 5){
			float veli = GetComponent<Rigidbody2D>().velocity.x*3*Flags.Rank;
			Vector2 val = GetComponent<Rigidbody2D>().velocity;
			val.x = veli;
			GetComponent<Rigidbody2D>().velocity = val;
		}
		var tag = obj.collider.gameObject.tag;
		// bound alternates: a block hit while it is 0 turns Broken unless already Died, and the
		// next collision of any kind only resets it.
		if(bound==0){
			if(tag =="A" || tag =="B" || tag =="G"){
				if(obj.collider.gameObject.GetComponent<Block>().Died == false)obj.collider.gameObject.GetComponent<Block>().Broken = true;
				bound++;
				return;
			}
		}else{
			bound = 0;
			return;
		}
		
		
	}
}
