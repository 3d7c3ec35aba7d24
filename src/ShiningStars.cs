/*
 * After a random delay between minSpawnTime and maxSpawnTime, spawns the prefab at this object's
 * position, then reschedules itself the same way.
 */
using UnityEngine;

public class ShiningStars : MonoBehaviour {

	public GameObject prefab;
	private GameObject instObj;
	public float minSpawnTime;
	public float maxSpawnTime;
	
	void Start () 
	{
		Invoke("spawnObject", Random.Range(minSpawnTime, maxSpawnTime));
	}
	
	void spawnObject()
	{
		instObj = (GameObject) Instantiate(prefab, transform.position, Quaternion.identity);
		Invoke("spawnObject", Random.Range(minSpawnTime, maxSpawnTime));	
	}	
}
