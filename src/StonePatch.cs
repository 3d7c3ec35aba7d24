/*
 * Makes a spring stone follow the object tagged Rock while its StoneDragging patch flag is false
 * and it is below y 4; otherwise the stone holds at its own start. Two LineRenderer bands run from
 * their own positions to the far edge of this stone. Update applies the same speed-drop release
 * check as the dragged stone, with a much larger pointer threshold, and redraws the bands each
 * frame. Leaving the bounds costs 5 time units, while a Bat hit adds a score point and 2 time
 * units; both put the stone back at its start.
 */
using UnityEngine;

public class StonePatch : MonoBehaviour {
	public float maxStretch = 3.0f;
	public LineRenderer stoneLineRight;
	public LineRenderer stoneLineLeft;



	public GameObject lvlM;
	private Meter2 meter;


	private SpringJoint2D spring;
	private Transform anchor;
	private Ray rayToMouse;
	private Ray leftCatapultToProjectile;
	private float maxStretchSqr;
	private float circleRadius;
	public bool clickedOn;
	private Transform rockPos;
	public GameObject stoneT;
	private StoneDragging stoneS;
	public int i;

	private Vector3 StoneStartPos;




	private Vector2 prevVelocity;
	
	private void Awake(){

		stoneT = GameObject.FindGameObjectWithTag("Rock");
		rockPos = stoneT.GetComponent<Transform>();
		stoneS = stoneT.GetComponent<StoneDragging>();

		lvlM = GameObject.FindGameObjectWithTag("LevelManager");
		meter = lvlM.GetComponent<Meter2>();
		meter.score = 0;
		PlayerPrefs.SetInt("Score",0);



		spring = GetComponent<SpringJoint2D>();
		anchor = spring.connectedBody.transform;
		StoneStartPos = transform.position;

	}
	
	private void Start(){
		LineRendererSetup();
		rayToMouse = new Ray(anchor.position, Vector3.zero);
		leftCatapultToProjectile = new Ray(stoneLineRight.transform.position, Vector3.zero);
		
		maxStretchSqr = maxStretch * maxStretch;
		
		CircleCollider2D circle = collider2D as CircleCollider2D;
		circleRadius = circle.radius;
	}
	
	
	private void Update(){
		if (!stoneS.patch && stoneT.transform.position.y<4){
						stoneLineLeft.enabled= true;
						stoneLineRight.enabled = true;
						transform.position = rockPos.position;
		}
		else if (i == 0){
			transform.position = StoneStartPos;
			i = 1;
			
			stoneLineLeft.enabled= true;
			stoneLineRight.enabled = true;
		} else {
			i = 1;
			stoneLineLeft.enabled= true;
			stoneLineRight.enabled = true;
		}

		if(spring != null){
			if(!rigidbody2D.isKinematic && prevVelocity.sqrMagnitude > rigidbody2D.velocity.sqrMagnitude){
				Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				Vector2 dist = mousePos - anchor.position;
				
				// The stone is released only when the pointer is more than about 27.9 units
				// (squared 777) from the anchor; otherwise a still-attached spring has its
				// velocity cleared.
				if (dist.sqrMagnitude > 777){
					spring.enabled = false;
					rigidbody2D.velocity = prevVelocity;

					
				}
				else{				

					if(spring.enabled ){
					rigidbody2D.velocity = Vector2.zero;

				}

				
				
				}	
			}


			if (!clickedOn) prevVelocity = rigidbody2D.velocity;
			LineRendererUpdate();
				
		}
	}



	private void FixedUpdate(){
		
		if(transform.position.y >= 22 || transform.position.y <=-10 || transform.position.x >= 13 || transform.position.x <= -22){
			if(meter.time>5){
				meter.time = meter.time - 5;
			} else {
				meter.time = 0;
			}

			rigidbody2D.isKinematic = true;
			rigidbody2D.velocity = Vector2.zero;
			
			
			transform.position = StoneStartPos;

			stoneLineLeft.enabled= true;
			stoneLineRight.enabled = true;
		}
		
		
	}

	
	private void LineRendererSetup(){
		stoneLineRight.SetPosition(0, stoneLineRight.transform.position);
		stoneLineLeft.SetPosition(0, stoneLineLeft.transform.position);

		stoneLineRight.sortingLayerName = "Foreground";

		stoneLineLeft.sortingLayerName = "Foreground";

		stoneLineRight.sortingOrder = 0; 
		
		stoneLineLeft.sortingOrder = 0; 
	}
	
	private void LineRendererUpdate(){
		Vector2 catapultToProjectile = transform.position - stoneLineRight.transform.position;
		leftCatapultToProjectile.direction = catapultToProjectile;
		// The hold point extends past the stone's center by its radius. With the right band at
		// (0,0), the stone at (3,4) and radius 0.5, the distance is 5 and the hold point is
		// (3.3,4.4); both bands share this point.
		Vector3 holdPoint = leftCatapultToProjectile.GetPoint(catapultToProjectile.magnitude + circleRadius);
		stoneLineRight.SetPosition(1, holdPoint);
		stoneLineLeft.SetPosition(1, holdPoint);
	}


	
	void OnTriggerEnter2D(Collider2D target){
		
		if(target.gameObject.tag == "Bat"){
			meter.score ++;
			meter.time = meter.time + 2f;
			rigidbody2D.isKinematic = true;
			rigidbody2D.velocity = Vector2.zero;
			transform.position = StoneStartPos;
			
			

			stoneLineLeft.enabled= true;
			stoneLineRight.enabled = true;
		}
		
	}
	

}
