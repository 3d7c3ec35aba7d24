/*
 * Repeatedly spawns one of two prefabs after random delays, picking each with equal chance.
 */
using UnityEngine;

public class Spawner2 : MonoBehaviour {

	public GameObject prefabL;
	public GameObject prefabR;
	public Transform posR;
	public Transform posL;
	private GameObject instObj;
	public float minSpawnTime;
	public float maxSpawnTime;
	
	void Start () 
	{
		Invoke("spawnObject", Random.Range(minSpawnTime, maxSpawnTime));
	}
	
	void spawnObject()
	{
		// The upper bound is excluded, so this yields only 1 or 2.
		int number = Random.Range (1, 3);
		switch(number)
		{
		case 1:
			instObj = (GameObject) Instantiate(prefabL, posR.position, Quaternion.identity);
			break;
		case 2:
			instObj = (GameObject) Instantiate(prefabR, posL.position, Quaternion.identity);
			break;
		}
		Invoke("spawnObject", Random.Range(minSpawnTime, maxSpawnTime));
	}	
}
