using UnityEngine;

public class Pulley : MonoBehaviour {
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // The sound plays only while horizontal speed is above 0.01. The isPlaying check stops it
        // restarting every frame.
        if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) > 0.01f)
        {
            if (!GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Play();
            }
        }
        else
        {
            GetComponent<AudioSource>().Stop();
        }
    }
}
