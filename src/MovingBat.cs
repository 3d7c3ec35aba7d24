/*
 * Moves a target leftward each physics step along a sine wave around a random height, speeding up
 * slightly every step, and destroys it once its x leaves the range from -15 to 15. A trigger
 * contact with a "Rock" sets IsHit, which stops the scripted motion and hands the body to physics.
 * The "Rock" and "SlingShot" preferences then choose the hit animation state.
 */
using UnityEngine;

public class MovingBat : MonoBehaviour {
	
	public float horizontalSpeed;
	public float verticalSpeed;
	public float amplitude;
	private float startHeight;
	public bool IsHit;
	public Vector3 tempPosition;
	public Vector3 tempPosition2;
	private Animator animator;
	private Animator pigeonAnimator;
	public AudioClip shotAudio;
	public AudioClip explosionAudio; 
	
	void Start () 
	{
		tempPosition = transform.position;
		animator = GetComponent<Animator> ();
		pigeonAnimator = GetComponent<Animator> ();
		// Integer Random.Range gives 35 to 79, so startHeight lies between 3.5 and 7.9 in steps of
		// 0.1.
		startHeight = Random.Range (35, 80) * 0.1f; 
	}
	void FixedUpdate () 
	{
		// Compounds every step, even after a hit: after 1000 steps the speed is about 1.22 times
		// its start value.
		horizontalSpeed *= 1.0002f;
		if (!IsHit) 
		{
			tempPosition.x -= horizontalSpeed;
			// Unscaled real time drives the bob, so Time.timeScale does not change its rate.
			tempPosition.y = Mathf.Sin (Time.realtimeSinceStartup * verticalSpeed) * amplitude + startHeight;
			transform.position = tempPosition;
		} 
		else 
		{
			// After a hit, physics moves the body, and the collider is turned off so no further
			// triggers fire.
			rigidbody2D.isKinematic = false;
			collider2D.enabled = false; 
		}
		if (transform.position.x <= -15 || transform.position.x > 15)
			Destroy (gameObject); 
	}
	void OnTriggerEnter2D (Collider2D target) 
	{
		if (gameObject.tag == "Pigeon" && target.gameObject.tag == "Rock") 
		{
			pigeonAnimator.SetBool("PigeonHit", true);
		}
		if (shotAudio && PlayerPrefs.GetInt("Sound") == 0 && target.gameObject.tag == "Rock")
			AudioSource.PlayClipAtPoint (shotAudio, transform.position);

		if (target.gameObject.tag == "Rock") 
		{
			IsHit = true;
			// Only both preferences at -1 give state 2 with the explosion sound; any other values
			// give state 1.
			if (PlayerPrefs.GetInt ("Rock") == (-1) && PlayerPrefs.GetInt ("SlingShot") == (-1)) 
			{				
				if (explosionAudio && PlayerPrefs.GetInt("Sound") == 0)
					AudioSource.PlayClipAtPoint (explosionAudio, transform.position);
				animator.SetInteger ("AnimState", 2); 
			} 
			else
				animator.SetInteger ("AnimState", 1);
		} 
	}
	void Kill()
	{
		Destroy (gameObject);
	}
}
