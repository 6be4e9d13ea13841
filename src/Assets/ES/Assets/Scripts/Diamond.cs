/*
 * A diamond that starts falling when a Sinusoidal wave hits it: its body becomes Dynamic and the
 * wave is destroyed. When it hits Ground it sets the crash animation flag and plays its sound.
 */
using UnityEngine;

public class Diamond : MonoBehaviour {
    private AudioSource audioComponent;
    private Animator m_Anim;

    void Awake()
    {
        m_Anim = GetComponent<Animator>();
        audioComponent = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.transform.tag == "Sinusoidal")
        {
            gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            Destroy(other.gameObject);
        }

        // Every Ground contact replays the crash sound.
        if (other.transform.tag == "Ground")
        {
            m_Anim.SetBool("crash", true);
            audioComponent.Play();
        }
    }
}
