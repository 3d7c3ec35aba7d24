/*
 * Destroys its own game object whenever Remove is invoked.
 */
using UnityEngine;

public class Star : MonoBehaviour {
	
	void Remove()
	{
		Destroy (gameObject);
	}

}
