/*
 * After a random delay, instantiates a uniformly chosen prefab from prefs at that prefab's stored
 * position, then reschedules itself.
 */
using UnityEngine;

public class SpawnerClassic : MonoBehaviour {

	public GameObject[] prefs;
	private GameObject instObj;
	public float minSpawnTime;
	public float maxSpawnTime;
	
	void Start () 
	{
		Invoke("spawnObject", Random.Range(minSpawnTime, maxSpawnTime));
	}
	
	void spawnObject()
	{
		// The upper bound is excluded, so indices 0 to Length-1 can come up, and repeats are
		// allowed.
		int number = Random.Range (0, prefs.Length);
		instObj = (GameObject) Instantiate(prefs[number], prefs[number].transform.position, Quaternion.identity);
		Invoke("spawnObject", Random.Range(minSpawnTime, maxSpawnTime));
	}
}
