/*
 * Drives the object through up to eight optional waypoints in order with iTween, then destroys its
 * parent. For each assigned waypoint it starts a linear tween to that waypoint's x and y, then
 * waits the matching wfs delay before moving on. An unassigned waypoint is skipped together with
 * its delay. The last waypoint waits a fixed half second instead.
 */
using UnityEngine;
using System.Collections;

public class ObjectMoving : MonoBehaviour {

	/// <summary>
	/// wpN pairs with sN, the tween time, and wfsN, the wait before the next waypoint; wp8 has no
	/// wait field.
	/// </summary>
	public Transform wp1,wp2,wp3,wp4,wp5,wp6,wp7,wp8;
	public float wfs1,wfs2,wfs3,wfs4,wfs5,wfs6,wfs7;
	public float s1,s2,s3,s4,s5,s6,s7,s8;
	
	void Start () 
	{
		StartCoroutine ("moving");
	}

	public IEnumerator moving()
	{
		if(wp1)
		{
			iTween.MoveTo (gameObject, iTween.Hash ("x", wp1.position.x, "y", wp1.position.y,
			    "Time", s1, "easetype", iTween.EaseType.linear));	
			yield return new WaitForSeconds(wfs1);
		}
		if(wp2)
		{
			iTween.MoveTo (gameObject, iTween.Hash ("x", wp2.position.x, "y", wp2.position.y, 
			    "Time", s2, "easetype", iTween.EaseType.linear));	
			yield return new WaitForSeconds(wfs2);
		}
		if(wp3)
		{
			iTween.MoveTo (gameObject, iTween.Hash ("x", wp3.position.x, "y", wp3.position.y, 
			    "Time", s3, "easetype", iTween.EaseType.linear));	
			yield return new WaitForSeconds(wfs3);
		}
		if(wp4)
		{
			iTween.MoveTo (gameObject, iTween.Hash ("x", wp4.position.x, "y", wp4.position.y,
			    "Time", s4, "easetype", iTween.EaseType.linear));	
			yield return new WaitForSeconds(wfs4);
		}
		if(wp5)
		{
			iTween.MoveTo (gameObject, iTween.Hash ("x", wp5.position.x, "y", wp5.position.y, 
			    "Time", s5, "easetype", iTween.EaseType.linear));	
			yield return new WaitForSeconds(wfs5);
		}
		if(wp6)
		{
			iTween.MoveTo (gameObject, iTween.Hash ("x", wp6.position.x, "y", wp6.position.y, 
			    "Time", s6, "easetype", iTween.EaseType.linear));	
			yield return new WaitForSeconds(wfs6);
		}
		if(wp7)
		{
			iTween.MoveTo (gameObject, iTween.Hash ("x", wp7.position.x, "y", wp7.position.y, 
			    "Time", s7, "easetype", iTween.EaseType.linear));	
			yield return new WaitForSeconds(wfs7);
		}
		if(wp8)
		{
			iTween.MoveTo (gameObject, iTween.Hash ("x", wp8.position.x, "y", wp8.position.y, 
			    "Time", s8, "easetype", iTween.EaseType.linear));	
			yield return new WaitForSeconds(0.5f);
		}
		// Needs a parent; destroying the parent also removes this object, so nothing runs after
		// this.
		Destroy (gameObject.transform.parent.gameObject);
	}
}
