/*
 * Moves this object through up to fifteen Inspector-assigned waypoints with iTween, then destroys
 * its parent object. Start caches the Animator and launches the "moving" coroutine. Each step of
 * the coroutine tweens linearly to one waypoint's x and y over its s time, then waits its wfs
 * delay. When a 2D trigger touches a "Rock"-tagged collider, the object switches animation state,
 * stops the coroutine and hands its body to physics. Kill destroys the parent the same way the
 * path's end does.
 */
using UnityEngine;
using System.Collections;

public class Movetry : MonoBehaviour {
	/// <summary>
	/// Waypoints are visited in numeric order, and any left unassigned are skipped.
	/// </summary>
	public Transform wp1;
	public Transform wp2;
	public Transform wp3;
	public Transform wp4;
	public Transform wp5;
	public Transform wp6;
	public Transform wp7;
	public Transform wp8;
	public Transform wp9;
	public Transform wp10;
	public Transform wp11;
	public Transform wp12;
	public Transform wp13;
	public Transform wp14;
	public Transform wp15;
	public Transform wp16;
	/// <summary>
	/// Delay after starting the tween to the waypoint with the same number, measured from the
	/// tween's start rather than its arrival.
	/// </summary>
	public float wfs1;
	public float wfs2;
	public float wfs3;
	public float wfs4;
	public float wfs5;
	public float wfs6;
	public float wfs7;
	public float wfs8;
	public float wfs9;
	public float wfs10;
	public float wfs11;
	public float wfs12;
	public float wfs13;
	public float wfs14;
	/// <summary>
	/// Tween duration in seconds for the waypoint with the same number.
	/// </summary>
	public float s1;
	public float s2;
	public float s3;
	public float s4;
	public float s5;
	public float s6;
	public float s7;
	public float s8;
	public float s9;
	public float s10;
	public float s11;
	public float s12;
	public float s13;
	public float s14;
	public float s15;
	public float s16;
	public AudioClip shotAudio;

	private Animator animator;
	/// <summary>
	/// Set once on a Rock hit and never cleared, so the remaining waypoint steps stay skipped.
	/// </summary>
	private bool isHit = false;
	private Vector2 onHitPos;
	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
		// Started by name so that the StopCoroutine("moving") call in OnTriggerEnter2D can stop
		// it.
		StartCoroutine ("moving");
	}
	
	public IEnumerator moving()
	{
		// An unassigned or destroyed Transform tests false, so that step is skipped with no wait.
		// For example, with wp3 empty the object goes from wp2 straight on to wp4 once wfs2 has
		// elapsed.
		if (wp1 && !isHit) {
			// Only x and y are passed, so the object's z position is left as it is.
			iTween.MoveTo(gameObject, new Hashtable{ {"x",wp1.position.x}, {"y",wp1.position.y} , {"Time",s1},{"easetype",iTween.EaseType.linear} });
			// With s1 = 2 and wfs1 = 3, the object arrives at wp1 after 2 seconds and rests there
			// for 1 second before the next step.
			yield return new WaitForSeconds(wfs1) ;
		}
		if (wp2 && !isHit) {
			iTween.MoveTo(gameObject, new Hashtable{ {"x",wp2.position.x}, {"y",wp2.position.y} , {"Time",s2},{"easetype",iTween.EaseType.linear} });
			yield return new WaitForSeconds(wfs2) ;
		}
		if (wp3 && !isHit) {
			iTween.MoveTo(gameObject, new Hashtable{ {"x",wp3.position.x}, {"y",wp3.position.y} , {"Time",s3},{"easetype",iTween.EaseType.linear} });
			yield return new WaitForSeconds(wfs3) ;
		}
		if (wp4 && !isHit) {
			iTween.MoveTo(gameObject, new Hashtable{ {"x",wp4.position.x}, {"y",wp4.position.y} , {"Time",s4},{"easetype",iTween.EaseType.linear} });
			yield return new WaitForSeconds(wfs4) ;
		}
		if (wp5 && !isHit) {
			iTween.MoveTo(gameObject, new Hashtable{ {"x",wp5.position.x}, {"y",wp5.position.y} , {"Time",s5},{"easetype",iTween.EaseType.linear} });
			yield return new WaitForSeconds(wfs5) ;
		}
		if (wp6 && !isHit) {
			iTween.MoveTo(gameObject, new Hashtable{ {"x",wp6.position.x}, {"y",wp6.position.y} , {"Time",s6},{"easetype",iTween.EaseType.linear} });
			yield return new WaitForSeconds(wfs6) ;
		}
		if (wp7 && !isHit) {
			iTween.MoveTo(gameObject, new Hashtable{ {"x",wp7.position.x}, {"y",wp7.position.y} , {"Time",s7},{"easetype",iTween.EaseType.linear} });
			yield return new WaitForSeconds(wfs7) ;
		}
		if (wp8 && !isHit) {
			iTween.MoveTo(gameObject, new Hashtable{ {"x",wp8.position.x}, {"y",wp8.position.y} , {"Time",s8},{"easetype",iTween.EaseType.linear} });
			yield return new WaitForSeconds(wfs8) ;
		}
		if (wp9 && !isHit) {
			iTween.MoveTo(gameObject, new Hashtable{ {"x",wp9.position.x}, {"y",wp9.position.y} , {"Time",s9},{"easetype",iTween.EaseType.linear} });
			yield return new WaitForSeconds(wfs9) ;
		}
		if (wp10 && !isHit) {
			iTween.MoveTo(gameObject, new Hashtable{ {"x",wp10.position.x}, {"y",wp10.position.y} , {"Time",s10},{"easetype",iTween.EaseType.linear} });
			yield return new WaitForSeconds(wfs10) ;
		}
		if (wp11 && !isHit) {
			iTween.MoveTo(gameObject, new Hashtable{ {"x",wp11.position.x}, {"y",wp11.position.y} , {"Time",s11},{"easetype",iTween.EaseType.linear} });
			yield return new WaitForSeconds(wfs11) ;
		}
		if (wp12 && !isHit) {
			iTween.MoveTo(gameObject, new Hashtable{ {"x",wp12.position.x}, {"y",wp12.position.y} , {"Time",s12},{"easetype",iTween.EaseType.linear} });
			yield return new WaitForSeconds(wfs12) ;
		}
		if (wp13 && !isHit) {
			iTween.MoveTo(gameObject, new Hashtable{ {"x",wp13.position.x}, {"y",wp13.position.y} , {"Time",s13},{"easetype",iTween.EaseType.linear} });
			yield return new WaitForSeconds(wfs13) ;
		}
		if (wp14 && !isHit) {
			iTween.MoveTo(gameObject, new Hashtable{ {"x",wp14.position.x}, {"y",wp14.position.y} , {"Time",s14},{"easetype",iTween.EaseType.linear} });
			yield return new WaitForSeconds(wfs14) ;
		}
		if (wp15 && !isHit) {
			iTween.MoveTo(gameObject, new Hashtable{ {"x",wp15.position.x}, {"y",wp15.position.y} , {"Time",s15},{"easetype",iTween.EaseType.linear} });
		}
		// This destroys the parent, not just this object, so the object must sit under a parent.
		Destroy (gameObject.transform.parent.gameObject);
	}
	
	void OnTriggerEnter2D(Collider2D target)
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so the shot sound plays unless "Sound"
		// has been set to a nonzero value.
		if (shotAudio && PlayerPrefs.GetInt ("Sound") == 0 && target.gameObject.tag == "Rock") {
			AudioSource.PlayClipAtPoint(shotAudio, transform.position);
		}

		if (target.gameObject.tag == "Rock") {
			animator.SetInteger("AnimState",1);
			isHit = true;
			onHitPos = transform.position;
			// Stopping the coroutine halts the waypoint sequence, so the parent is not destroyed
			// by the path's end.
			StopCoroutine("moving");
			// Making the body non-kinematic lets physics move the object, and disabling the
			// collider stops further triggers from repeating this hit.
			rigidbody2D.isKinematic = false;
			collider2D.enabled = false;
		}
	}

	void Kill()
	{
		// Removes the whole parent object, as the end of the waypoint path does.
		Destroy (gameObject.transform.parent.gameObject);
	}
}
