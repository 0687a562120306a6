/*
 * Keeps traffic flowing ahead of the object this sits on. On each physics step it destroys spawned
 * objects more than a screen-length behind. It spawns one more when none reaches a screen-length
 * ahead, in a random one of four fixed lanes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrafficGenerator : MonoBehaviour {
	public GameObject[] availableObjects;
	public List<GameObject> objects;

	public float objectsMinDistance;
	public float objectsMaxDistance;

	public float objectsMinZ;
	public float objectsMaxZ;

	public float objectsMinRotation = -45.0f;
	public float objectsMaxRotation = 45.0f;

	private float screenWidthInPoints;

	/// <summary>
	/// The X positions of the four lanes; each new object picks one of them at random.
	/// </summary>
	float[] laneX = new float[]{-8,-2.5f,2.5f,8};

	void AddObject(float lastObjectZ) {
		
		int randomIndex = UnityEngine.Random.Range(0, availableObjects.Length);
		GameObject obj = Instantiate(availableObjects[randomIndex]);
		// The spawn point is measured from the farthest object, not the player; for example, a
		// farthest object at 300 with a 20–40 range puts the next one between 320 and 340.
		float objectPositionZ = lastObjectZ + UnityEngine.Random.Range(objectsMinDistance, objectsMaxDistance);

        int index = UnityEngine.Random.Range(0, laneX.Length);


			obj.transform.position = new Vector3(laneX[index], 0, objectPositionZ); 

		objects.Add(obj);
	}

	void GenerateObjectsIfRequired() {
		// Works on Z, the road's forward axis.
		float playerZ = transform.position.z; 
		float removePositionZ = playerZ - screenWidthInPoints;
		float addPositionZ = playerZ + screenWidthInPoints;

		// This starts at 0, so with an empty list the first object spawns just past Z 0.
		float farthestObjectZ = 0;

		List<GameObject> objectsToRemove = new List<GameObject>(); 
		foreach (var obj in objects) {
			float objZ = obj.transform.position.z;
			farthestObjectZ = Mathf.Max(farthestObjectZ, objZ);

			if (objZ < removePositionZ) {
				objectsToRemove.Add(obj);
			}
		}

		foreach (var obj in objectsToRemove) {
			objects.Remove(obj);
			Destroy(obj);
		}

		// At most one object is added per step, so a long empty stretch fills over several steps.
		if (farthestObjectZ < addPositionZ) {
			AddObject(farthestObjectZ);
		}
	}

	// Use this for initialization
	void Start () {
		// The reach is 40 × orthographic size × aspect; for example, size 5 and aspect 1.6 give
		// 320 units.
		float height = 40 * Camera.main.orthographicSize;
		screenWidthInPoints = height * Camera.main.aspect;
	}
	
	void FixedUpdate () {
		
		GenerateObjectsIfRequired();
	}
}
