/*
 * After a random delay, spawns a random prefab from prefs at that prefab's own position, then
 * schedules the next spawn the same way.
 */
using UnityEngine;

public class PlanetSpawner : MonoBehaviour {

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
		int number;
		do
			number = Random.Range (0, prefs.Length);
		while (number == PlayerPrefs.GetInt ("LastObject"));
		PlayerPrefs.SetInt ("LastObject",number);
		instObj = (GameObject) Instantiate(prefs[number], prefs[number].transform.position, Quaternion.identity);
		Invoke("spawnObject", Random.Range(minSpawnTime, maxSpawnTime));	
	}
}
