/*
 * Each block snaps to a whole x position, probes its four neighbours with short linecasts on
 * GroundMask, and links to settled neighbours that share its tag. When Flags.Down[11] is set, a
 * settled block linked on both left and right, or on both up and down, marks itself and those
 * neighbours Died. Dying blocks blink and then burst, scoring through the shared counters in
 * Flags. Broken blocks and all blocks at result burst at once without scoring. Every burst spawns
 * Data particles, plays SE on the AudioSource found by the name in Ch, and destroys the block.
 */
using UnityEngine;
[System.Serializable]
public class Block : MonoBehaviour {
	
	public bool Act;
	public bool Died;
	public bool Broken;
	
	public LayerMask GroundMask;
	public GameObject Left;
	public GameObject Right;
	public GameObject Up;
	public GameObject Down;
	
	
	
	public int LinkLeft;
	public int LinkRight;
	public int LinkUp;
	public int LinkDown;
	
	private int N;
	public GameObject Data;
	
	private int Flash;
	
	public AudioClip SE;
	public string Ch;
	
	public virtual void  Start (){
	}
	
	public virtual void  Update (){
		float hPos;
		hPos = Mathf.Round(transform.position.x);
		var val = transform.position;
		val.x = hPos;
		transform.position = val;
		if(Flags.Ressult) breaking();
		// Act means not moving down: velocity.y is rounded in tenths, so -0.04 gives round(-0.4)=0
		// and keeps Act, while -0.06 gives -1 and clears it.
		if(Mathf.Round(GetComponent<Rigidbody2D>().velocity.y*10)>=0)Act = true;else Act = false;
		if(Died)Act = false;
		// Each probe runs from 0.5 units (0.6 vertically) to 1 unit out; the first GroundMask
		// collider hit becomes that neighbour, otherwise it is null.
		RaycastHit2D hit = Physics2D.Linecast(transform.position - (Vector3)new Vector2(0.5f, 0), transform.position - (Vector3)new Vector2(1, 0),GroundMask);
		if(hit) Left = hit.collider.gameObject; else Left = null;
		
		hit = Physics2D.Linecast(transform.position + (Vector3)new Vector2(0.5f, 0), transform.position + (Vector3)new Vector2(1, 0),GroundMask);
		if(hit) Right = hit.collider.gameObject; else Right = null;
		
		hit = Physics2D.Linecast(transform.position + (Vector3)new Vector2(0, 0.6f), transform.position + (Vector3)new Vector2(0, 1),GroundMask);
		if(hit) Up = hit.collider.gameObject; else Up = null;
		
		hit = Physics2D.Linecast(transform.position - (Vector3)new Vector2(0, 0.6f), transform.position - (Vector3)new Vector2(0, 1),GroundMask);
		if(hit) Down = hit.collider.gameObject; else Down = null;
		
		// A link needs a neighbour with this tag that is itself Act; any same-tag neighbour is
		// expected to carry a Block.
		if(Left != null &&Left.gameObject.tag==this.gameObject.tag && Left.GetComponent<Block>().Act)LinkLeft=1; else LinkLeft=0;
		if(Right != null &&Right.gameObject.tag==this.gameObject.tag && Right.GetComponent<Block>().Act)LinkRight=1; else LinkRight=0;
		if(Up != null &&Up.gameObject.tag==this.gameObject.tag && Up.GetComponent<Block>().Act)LinkUp=1; else LinkUp=0;
		if(Down != null &&Down.gameObject.tag==this.gameObject.tag && Down.GetComponent<Block>().Act)LinkDown=1; else LinkDown=0;
		
		// Columns run from x=-5 to 5, so adding 5 maps them to Down indices 0..10; x=-5 is index 0
		// and x=5 is index 10.
		if(Down != null && Down.gameObject.name=="BlockGuard") Flags.Down[Mathf.RoundToInt(transform.position.x + 5)] = 1;
		
		// Horizontal matches are checked first, so when both pairs hold only the left and right
		// neighbours die with this block.
		if(Flags.Down[11] != 0 && Act){
			if(LinkLeft!=0&& LinkRight !=0){Deth(0);}
			else if(LinkUp!=0&& LinkDown !=0){Deth(1);}
		}
		if(Died)Kill();
		if(Broken)breaking();
	}
	
	/// <summary>
	/// With a of 0 the same-tag left and right neighbours are marked, otherwise up and down; each
	/// marked block then blinks through its own Update.
	/// </summary>
	public virtual void  Deth ( int a  ){
		Died = true;
		if(a==0){
			if(Left != null && Left.gameObject.tag==this.gameObject.tag)Left.GetComponent<Block>().Died = true;
			if(Right != null && Right.gameObject.tag==this.gameObject.tag)Right.GetComponent<Block>().Died = true;
		}else{
			if(Up != null && Up.gameObject.tag==this.gameObject.tag)Up.GetComponent<Block>().Died = true;
			if(Down != null && Down.gameObject.tag==this.gameObject.tag)Down.GetComponent<Block>().Died = true;
		}
	}
	
	/// <summary>
	/// Runs every frame while Died: alpha is 0 on every fourth call, so the block blinks, and on
	/// the 21st call it bursts.
	/// </summary>
	public virtual void  Kill (){
		Flash++;
		if(Flash%4==0){
			Color col = GetComponent<SpriteRenderer>().color;
			col.a = 0;
			GetComponent<SpriteRenderer>().color = col;
		}else{
			Color col = GetComponent<SpriteRenderer>().color;
			col.a = 1;
			GetComponent<SpriteRenderer>().color = col;
		}
		if(Flash>20){
			for(var i=0;i<20;i++){
				GameObject w;
				w = Instantiate(Data,transform.position , Quaternion.identity) as GameObject;
				w.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-10,11),Random.Range(-10,11))*100);
			}
			if(Down != null && Down.gameObject.name=="BlockGuard") Flags.Down[Mathf.RoundToInt(transform.position.x + 5)] = 0;
			// ComboGage is refilled to 300 and Combo rises before Score adds it, so the third
			// clear in a chain scores 3.
			var d= Mathf.RoundToInt(transform.position.x+5);
			Flags.Crush[d]++;
			Flags.time = 10;
			Flags.ComboGage = 300;
			Flags.Combo++;
			Flags.Shake2 = 10;
			Flags.Score+=Flags.Combo;
			
			GameObject.Find(Ch).GetComponent<AudioSource>().clip = SE;
			GameObject.Find(Ch).GetComponent<AudioSource>().Play();
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Spawns half as many particles with a tenth of the force that Kill uses, and leaves Combo,
	/// ComboGage and Score unchanged.
	/// </summary>
	public virtual void  breaking (){
		for(var i=0;i<10;i++){
			GameObject w;
			w = Instantiate(Data,transform.position , Quaternion.identity) as GameObject;
			w.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-10,11),Random.Range(-10,11))*10);
		}
		if(Down != null && Down.gameObject.name=="BlockGuard") Flags.Down[Mathf.RoundToInt(transform.position.x + 5)] = 0;
		var d= Mathf.RoundToInt(transform.position.x+5);
		Flags.Crush[d]++;
		Flags.time = 10;
		
		GameObject.Find(Ch).GetComponent<AudioSource>().clip = SE;
		GameObject.Find(Ch).GetComponent<AudioSource>().Play();
		Destroy(this.gameObject);
	}
}
