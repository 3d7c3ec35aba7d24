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
		// The integer overload excludes 3, so 1 and 2 are equally likely.
		int number = Random.Range (1, 3);
		Vector3 pos;
		switch(number)
		{
		case 1:
			pos = posR.position;
			// prefabL is placed at posR, and prefabR is placed at posL.
			instObj = (GameObject) Instantiate(prefabL, pos, Quaternion.identity);
			break;
		case 2:
			pos = posL.position;
			instObj = (GameObject) Instantiate(prefabR, pos, Quaternion.identity);
			break;
		}
		Invoke("spawnObject", Random.Range(minSpawnTime, maxSpawnTime));
	}	
}
