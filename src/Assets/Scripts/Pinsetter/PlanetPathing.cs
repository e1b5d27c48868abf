/*
 * Moves its object back and forth along four waypoints. Each frame it steps toward the current
 * target and advances waypointNum only when it lands exactly on it. At the end it swaps start with
 * end and the two midpoints, so the next pass runs the path in reverse.
 */
using UnityEngine;

public class PlanetPathing : MonoBehaviour {
    [SerializeField]
    private Transform pathStart;
    [SerializeField]
    private Transform pathMid1;
    [SerializeField]
    private Transform pathMid2;
    [SerializeField]
    private Transform pathEnd;
    private Transform buffer;
    [SerializeField]
    private float speed;

    private int waypointNum; // 1 - start, 2 - Mid1, 3 - Mid2, 4 - end

	// Use this for initialization
	void Start () {
        transform.position = pathStart.position;
        waypointNum = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if(waypointNum == 1)
        {
            // Each step is Time.deltaTime / speed, so a larger speed moves it more slowly; speed
            // 0.01 gives 100 units per second.
            transform.position = Vector3.MoveTowards(transform.position, pathMid1.position, Time.deltaTime / speed);

            if(transform.position == pathMid1.position)
            {
                waypointNum += 1;
            }
        }
        else if(waypointNum == 2)
        {
            transform.position = Vector3.MoveTowards(transform.position, pathMid2.position, Time.deltaTime / speed);

            if (transform.position == pathMid2.position)
            {
                waypointNum += 1;
            }
        }
        else if (waypointNum == 3)
        {
            transform.position = Vector3.MoveTowards(transform.position, pathEnd.position, Time.deltaTime / speed);

            if (transform.position == pathEnd.position)
            {
                waypointNum += 1;
            }
        }
        else if (waypointNum == 4)
        {
            // buffer is scratch storage for the two swaps.
            buffer = pathEnd;
            pathEnd = pathStart;
            pathStart = buffer;
            buffer = pathMid2;
            pathMid2 = pathMid1;
            pathMid1 = buffer;

            waypointNum = 1;
        }
	}
}
