/*
 * Controls a slingshot stone held by a SpringJoint2D. While held by the mouse, it follows the
 * cursor within maxStretch of the anchor; on release the spring pulls it back. Update judges the
 * shot once the stone begins to slow: a strong pull detaches the spring and launches it, and a
 * weak one resets it. Leaving the bounds costs 5 seconds of Meter2 time, and hitting a "Bat" or
 * "Pigeon" changes score or time; each also resets the stone.
 */
using UnityEngine;

public class StoneDragging : MonoBehaviour {

	public bool patch;
	public float maxStretch = 3.0f;
	private SpringJoint2D spring;
	private Transform anchor;
	private Ray rayToMouse;
	private Ray leftCatapultToProjectile;
	private float maxStretchSqr;
	private float circleRadius;
	public bool clickedOn;
	private Vector2 prevVelocity;
	private Animator animator;
	public AudioClip shootSound;
	public GameObject lvlM;
	private Meter2 meter;	
	private int sound = 0;
	private Vector3 StoneStartPos;

	/// <summary>
	/// Needs an object tagged LevelManager with a Meter2, and a spring with a connected body, or
	/// these lookups fail.
	/// </summary>
	void Awake () 
	{
		lvlM = GameObject.FindGameObjectWithTag ("LevelManager");
		meter = lvlM.GetComponent<Meter2> ();
		meter.score = 0;
		PlayerPrefs.SetInt ("Score", 0);
		spring = GetComponent<SpringJoint2D> ();
		anchor = spring.connectedBody.transform;
		StoneStartPos = transform.position;
		animator = GetComponent<Animator> ();
		if (PlayerPrefs.GetInt ("Rock") == (-1) && PlayerPrefs.GetInt ("SlingShot") == (-1)) 
			animator.SetBool ("AtFire", false); 
	}
	void Start () 
	{
		// The ray's origin stays at the anchor; Dragging only changes its direction.
		rayToMouse = new Ray (anchor.position, Vector3.zero);
		maxStretchSqr = maxStretch * maxStretch;
		CircleCollider2D circle = collider2D as CircleCollider2D;
		circleRadius = circle.radius;
	}
	void Update () 
	{
		if (clickedOn)
			Dragging ();
		if (spring != null) 
		{
			// A speed lower than last frame's marks the point where the spring stops accelerating
			// the stone, which is when the shot is judged.
			if (!rigidbody2D.isKinematic && prevVelocity.sqrMagnitude > rigidbody2D.velocity.sqrMagnitude)
			{
				Vector3 fireMousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				Vector2 fireDirection = fireMousePos - anchor.position;
				// A launch needs the cursor more than about 2.65 units (square root of 7) from the
				// anchor and upward speed above 15. Otherwise, a still-attached spring snaps the
				// stone back to its start.
				if (fireDirection.sqrMagnitude > 7f && rigidbody2D.velocity.y > 15f)
				{
					if (PlayerPrefs.GetInt ("Rock") == (-1) && PlayerPrefs.GetInt ("SlingShot") == (-1))
						transform.localScale = new Vector3 (-0.9f, -0.9f, -0.9f);
					if (shootSound && sound == 0 && PlayerPrefs.GetInt("Sound") == 0)
					{
						AudioSource.PlayClipAtPoint (shootSound, transform.position);
						// The counter lets shootSound play once per shot until a reset sets it
						// back to 0.
						sound++;
					}
					CircleCollider2D circle = collider2D as CircleCollider2D;
					// In flight the collider shrinks to 0.55, against 2 at rest, and patch marks
					// the flight.
					circle.radius = 0.55f;
					patch = true;
					spring.enabled = false;
					// Restores last frame's velocity, the peak before the spring began to slow the
					// stone.
					rigidbody2D.velocity = prevVelocity;
				}
				else if(spring.enabled)
				{
					rigidbody2D.isKinematic = true;
					rigidbody2D.velocity = Vector2.zero;
					transform.position = StoneStartPos;
					CircleCollider2D circle = collider2D as CircleCollider2D;
					circle.radius = 2f;
					patch = false;
				}
			}
			
			// Velocity is sampled only while not dragging, so the slowdown check compares against
			// released motion.
			if (!clickedOn)
				prevVelocity = rigidbody2D.velocity;
		}
	}

	void FixedUpdate ()
	{
		// The stone stays in play while y is between -10 and 22 and x is between -22 and 13.
		if(transform.position.y >= 22f || transform.position.y <= -10f || transform.position.x >= 13f || transform.position.x <= -22f)
		{
			// Penalty example: 12 becomes 7, and 3 becomes 0, so time never goes negative.
			if(meter.time > 5f)
				meter.time = meter.time - 5f;
			else
				meter.time = 0f;
			if (PlayerPrefs.GetInt ("Rock") == (-1) && PlayerPrefs.GetInt ("SlingShot") == (-1))
				transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f);
			rigidbody2D.isKinematic = true;
			rigidbody2D.velocity = Vector2.zero;
			transform.position = StoneStartPos;
			sound = 0;
			CircleCollider2D circle = collider2D as CircleCollider2D;
			circle.radius = 2f;
			patch = false;
		}
	}

	void OnMouseDown () 
	{
		// Pressing reattaches the spring; releasing makes the body dynamic so the spring pulls the
		// stone toward the anchor.
		spring.enabled = true;
		clickedOn = true;
	}
	void OnMouseUp() 
	{
		spring.enabled = true;
		rigidbody2D.isKinematic = false;
		clickedOn = false;
	}
	void Dragging ()
	{
		Vector3 fireMousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		Vector2 fireDirection = fireMousePos - anchor.position;
		// Clamp example: with maxStretch 3, a cursor 5 units away is pulled in to 3 units along
		// the same direction.
		if (fireDirection.sqrMagnitude > maxStretchSqr) 
		{
			rayToMouse.direction = fireDirection;
			fireMousePos = rayToMouse.GetPoint (maxStretch);
		}
		// ScreenToWorldPoint keeps the camera's depth, so z is zeroed to keep the stone on the
		// play plane.
		fireMousePos.z = 0f;
		transform.position = fireMousePos;
	}
	void OnTriggerEnter2D (Collider2D target) 
	{
		if (target.gameObject.tag == "Bat") 
		{
			meter.score += 1;
			if (PlayerPrefs.GetInt ("Rock") == (-1) && PlayerPrefs.GetInt ("SlingShot") == (-1))
				transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f);
			// Each bat hit adds 1 point and 1.2 seconds.
			meter.time += 1.2f;
			rigidbody2D.isKinematic = true;
			rigidbody2D.velocity = Vector2.zero;
			transform.position = StoneStartPos;
			sound = 0;
			CircleCollider2D circle = collider2D as CircleCollider2D;
			circle.radius = 2f;			
			patch = false;
		}
		else if(target.gameObject.tag == "Pigeon")
		{
			// A pigeon hit sets the remaining time to 1.25 outright, whatever was left, and adds
			// no score.
			meter.time = 1.25f;
			if (PlayerPrefs.GetInt ("Rock") == (-1) && PlayerPrefs.GetInt ("SlingShot") == (-1))
				transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f);
			rigidbody2D.isKinematic = true;
			rigidbody2D.velocity = Vector2.zero;
			transform.position = StoneStartPos;
			sound = 0;
			CircleCollider2D circle = collider2D as CircleCollider2D;
			circle.radius = 2f;
			patch = false;
		}
	}
}
