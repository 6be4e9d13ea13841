/*
 * Acts as a warp: any Sinusoidal, Cubic or Triangular object touching it is moved to the position
 * of the child tagged RopeOut.
 */
using UnityEngine;

public class Rope : MonoBehaviour {
    GameObject WarpExit;

    // Use this for initialization
    void Start () {
        // Only direct children are scanned; if several carry the tag, the last one found is used.
        foreach (Transform item in transform)
        {
            if (item.transform.tag == "RopeOut")
            {
                WarpExit = item.gameObject;
            }
        }

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.transform.tag == "Sinusoidal" || other.transform.tag == "Cubic" || other.transform.tag == "Triangular")
        {
            other.gameObject.transform.position = WarpExit.transform.position;
        }
    }
}
