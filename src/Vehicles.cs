/*
 * Repeatedly spawns a random one of three prefabs, waiting a new random whole number of seconds
 * each time.
 */
using UnityEngine;
using System.Collections.Generic;

public class Vehicles : MonoBehaviour {

public int rangeval;

	float t ;

	public GameObject p1, p2, p3;

	private List<GameObject> pList = new List<GameObject> ();
	int pindex;

	// Use this for initialization
	void Start () {

		pList.Add (p1);
		pList.Add (p2);
		pList.Add (p3);

		// Integer Random.Range excludes its maximum, so the first delay is 1–7 seconds and later
		// delays are 1–5 seconds.
		rangeval = Random.Range (1, 8);
		t = rangeval;
	}

	// Update is called once per frame
	void Update () {

		t = t - 1f * Time.deltaTime;


		if (t <= 0) {

			pindex = Random.Range (0, pList.Count);
			print ("this is pindex" + pindex);

			Instantiate(pList[pindex]);
			print (pList[pindex]);


				rangeval = Random.Range (1, 6);

			t = rangeval;
		}

	}

}
