/*
 * Moves a ghost along up to eight optional waypoints with iTween. Each leg takes its own time sN
 * and then waits wfsN seconds before the next leg, and unset waypoints are skipped. After the last
 * leg the ghost's parent object is destroyed, or, with loop on, the route first runs once more. A
 * collider tagged Rock stops the route, may play a hit sound, and sets the Animator's Shot flag.
 * Kill also destroys the parent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GhostMoving : MonoBehaviour 
{
	public Transform wp1;
	public Transform wp2;
	public Transform wp3;
	public Transform wp4;
	public Transform wp5;
	public Transform wp6;
	public Transform wp7;
	public Transform wp8;
	public float wfs1;
	public float wfs2;
	public float wfs3;
	public float wfs4;
	public float wfs5;
	public float wfs6;
	public float wfs7;
	public float s1;
	public float s2;
	public float s3;
	public float s4;
	public float s5;
	public float s6;
	public float s7;
	public float s8;
	private Animator ghostAnim;
	public bool loop;
	public AudioClip ghostHit;
	private int restarts;

	void Start () 
	{
		ghostAnim = GetComponent <Animator>();

		StartCoroutine ("moving");
	}
	
	public IEnumerator moving()
	{
		if (wp1)
		{
			// The target x and y are read from the waypoint when the leg starts. The wait, not the
			// tween time, decides when the next leg begins, so a wait shorter than sN starts the
			// next MoveTo while this one may still be running.
			iTween.MoveTo(this.gameObject, iTween.Hash("x",wp1.position.x,"y",wp1.position.y, "Time", s1,"easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(wfs1);
		}
		if (wp2)
		{
			iTween.MoveTo(this.gameObject, iTween.Hash("x",wp2.position.x,"y",wp2.position.y, "Time", s2,"easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(wfs2);
		}
		if (wp3)
		{
			iTween.MoveTo(this.gameObject, iTween.Hash("x",wp3.position.x,"y",wp3.position.y, "Time", s3,"easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(wfs3);
		}
		if (wp4)
		{
			iTween.MoveTo(this.gameObject, iTween.Hash("x",wp4.position.x,"y",wp4.position.y, "Time", s4,"easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(wfs4);
		}
		if(wp5)
		{
			iTween.MoveTo(this.gameObject, iTween.Hash("x",wp5.position.x,"y",wp5.position.y, "Time", s5,"easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(wfs5);
		}
		if (wp6)
		{
			iTween.MoveTo(this.gameObject, iTween.Hash("x",wp6.position.x,"y",wp6.position.y, "Time", s6,"easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(wfs6);
		}
		if (wp7)
		{
			iTween.MoveTo(this.gameObject, iTween.Hash("x",wp7.position.x,"y",wp7.position.y, "Time", s7,"easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(wfs7);
		}
		if (wp8)
		{
			iTween.MoveTo(this.gameObject, iTween.Hash("x",wp8.position.x,"y",wp8.position.y, "Time", s8,"easetype", iTween.EaseType.linear));
			// The last leg waits a fixed 0.5 seconds instead of a wfs value, so a longer s8 may
			// not finish before the destroy or restart.
			yield return new WaitForSeconds(0.5f);
		}
		// With loop set, the route restarts only once, so it runs twice in total.
		if (loop && restarts < 1)
		{
			restarts++;
			// Restarting by name means the StopCoroutine("moving") in the trigger also stops the
			// restarted run.
			StartCoroutine("moving");
		}
		else
		{
			Destroy(gameObject.transform.parent.gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D target)
	{
		if (target.tag == "Rock")
		{
			// The hit sound plays only when a clip is assigned and Sound is 0, which means on.
			if (ghostHit && PlayerPrefs.GetInt("Sound") == 0) 
			{
				AudioSource.PlayClipAtPoint (ghostHit, transform.position);
			}
			// Once the coroutine is stopped, the route no longer destroys the parent after a hit.
			StopCoroutine ("moving");
			ghostAnim.SetBool ("Shot", true);

		}
	}

	void Kill()
	{
		Destroy(gameObject.transform.parent.gameObject);
	}
}
