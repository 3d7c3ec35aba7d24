/*
 * Lets the player drag a spring-held stone around its anchor, then decides in Update whether the
 * release counts as a shot. A shot frees the stone from the spring; otherwise it snaps back to its
 * start. OnMouseDown sets clickedOn so that Update moves the stone with the pointer, and OnMouseUp
 * makes the body dynamic so the spring pulls it. Leaving the bounds or hitting a Ghost or Pigeon
 * resets the stone to its start, kinematic and with a 2-unit collider, and changes the Meter2
 * score and time.
 */
using UnityEngine;

/// <summary>
/// Projectile held by a spring to its anchor. It is dragged while clicked, launched on
/// release, and reset to its start after a hit or after leaving the play area.
/// </summary>
public class StoneDraggingGhost : MonoBehaviour {


	public GameObject lvlM;
	private Meter2 meter;

	public float maxStretch = 3.0f;



	private SpringJoint2D spring;
	private Transform anchor;
	private Ray rayToMouse;
	private Ray leftCatapultToProjectile;
	private float maxStretchSqr;
	private float circleRadius;

	public bool clickedOn;

	private Vector3 StoneStartPos;


	private Vector2 prevVelocity;
	public AudioClip shootSound;
	private Animator animator;
	private int sound;
	
	private void Awake(){

		lvlM = GameObject.FindGameObjectWithTag("LevelManager");
		meter = lvlM.GetComponent<Meter2>();
		meter.score = 0;

		spring = GetComponent<SpringJoint2D>();
		anchor = spring.connectedBody.transform;

		StoneStartPos = transform.position;
		animator = GetComponent <Animator>();
	}
	
	
	private void Start(){
		rayToMouse = new Ray(anchor.position, Vector3.zero);
		
		
		maxStretchSqr = maxStretch * maxStretch;
		
		CircleCollider2D circle = collider2D as CircleCollider2D;
		circleRadius = circle.radius;
	}
	
	
	private void Update(){
		if (clickedOn) 
			Dragging();
		
		if(spring != null){
			// The body is non-kinematic only after OnMouseUp. A drop in speed since the last frame
			// means the spring has started to slow the stone, which is when the release is judged.
			if(!rigidbody2D.isKinematic && prevVelocity.sqrMagnitude > rigidbody2D.velocity.sqrMagnitude){




				Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				Vector2 dist = mousePos - anchor.position;
				// It counts as a shot only if the pointer is more than about 2.65 units (squared
				// 7) from the anchor and the stone is rising faster than 15. The previous frame's
				// faster velocity is restored because the spring has already slowed it.
				if (dist.sqrMagnitude > 7 && rigidbody2D.velocity.y>15){
													
													transform.localScale = new Vector3 (-0.9f, -0.9f, -0.9f );
													
													//Sound
													if(shootSound && sound == 0 && PlayerPrefs.GetInt("Sound")==0) {
															AudioSource.PlayClipAtPoint(shootSound, transform.position);
															sound++;
													}
													
													CircleCollider2D circle = collider2D as CircleCollider2D;
													circle.radius = 0.55f;
													spring.enabled = false;
													rigidbody2D.velocity = prevVelocity;
				} else {
														
													
													
													
													// A weak or non-upward release snaps the stone back
													// while the spring is still attached.
													if(spring.enabled ){
																	rigidbody2D.isKinematic = true;
																	rigidbody2D.velocity = Vector2.zero;


																	transform.position = StoneStartPos;
																	
																	CircleCollider2D circle = collider2D as CircleCollider2D;
																	circle.radius = 2f;
																	

																}
				}
						
 							}
			

			// This is recorded after the check, so the next frame compares against this frame's
			// speed.
			if (!clickedOn) prevVelocity = rigidbody2D.velocity;

			


			}
	}


private void FixedUpdate(){

	Debug.Log(" x = " + (int)rigidbody2D.velocity.x + " y= " + (int)rigidbody2D.velocity.y);

	// Leaving the box x -22..13, y -10..22 costs 5 time units, clamped at 0, and resets the stone.
	if(transform.position.y >= 22 || transform.position.y <=-10 || transform.position.x >= 13 || transform.position.x <= -22){
		if(meter.time>5){
		meter.time = meter.time - 5;
		} else {
		meter.time = 0;
		}

		transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f );
		rigidbody2D.isKinematic = true;
		rigidbody2D.velocity = Vector2.zero;
		
		
		transform.position = StoneStartPos;
		
		sound = 0;
		
		CircleCollider2D circle = collider2D as CircleCollider2D;
		circle.radius = 2f;
		
	}


}
	
	
private void OnMouseDown(){
	spring.enabled = true;
	clickedOn = true;
}
	
	
private void OnMouseUp(){
	spring.enabled = true;
	rigidbody2D.isKinematic = false;
		clickedOn = false;
	}
	
	
private void Dragging(){
	Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	Vector2 dist = mousePos - anchor.position;
		
	// With maxStretch 3, a pointer offset of (3,4) has squared length 25, which is more than 9, so
	// the stone is placed at (1.8,2.4) from the anchor along that direction.
	if (dist.sqrMagnitude > maxStretchSqr){
			rayToMouse.direction = dist;
			mousePos = rayToMouse.GetPoint(maxStretch);
		}
		
		mousePos.z = 0;
		transform.position = mousePos;
		
	}
void OnTriggerEnter2D(Collider2D target){
	if(target.gameObject.tag == "Ghost"){
	
				meter.score ++;
				transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f );
				meter.time = meter.time + 1.2f;
				rigidbody2D.isKinematic = true;
				rigidbody2D.velocity = Vector2.zero;
				transform.position = StoneStartPos;
				
				sound = 0;
				
				CircleCollider2D circle = collider2D as CircleCollider2D;
				circle.radius = 2f;

	} else if(target.gameObject.tag == "Pigeon"){

		// A Pigeon sets time to 1.25 instead of adding to it, and gives no score.
		meter.time = 1.25f;
		rigidbody2D.isKinematic = true;
		rigidbody2D.velocity = Vector2.zero;
		transform.position = StoneStartPos;
		transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f );
		sound = 0;
		CircleCollider2D circle = collider2D as CircleCollider2D;
		circle.radius = 2f;


	}


}
	
}
