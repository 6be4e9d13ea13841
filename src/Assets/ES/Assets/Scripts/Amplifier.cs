/*
 * A hanging object that waits for a Boulder to hit it. On that hit it plays its sound, destroys
 * the boulder and the two rope objects named amplifierRope1 and amplifierRope2, and becomes
 * Dynamic so physics moves it. When it then touches Ground, its box and edge colliders are turned
 * off and it is frozen as Static.
 */
using UnityEngine;

public class Amplifier : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Boulder")
        {
            GetComponent<AudioSource>().Play();
            Destroy(other.gameObject);
            Destroy(GameObject.Find("amplifierRope1"));
            Destroy(GameObject.Find("amplifierRope2"));
            gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }

        if(other.gameObject.tag == "Ground")
        {
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            gameObject.GetComponent<EdgeCollider2D>().enabled = false;
            gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }
	}
}
