/*
 * Breakable glass that only an amplified Triangular wave can shatter. On that hit it plays its
 * clip, removes the wave at once and removes itself when the clip ends. Any other collider
 * touching it is set to pass through from then on.
 */
using UnityEngine;

public class Glass : MonoBehaviour
{
    public AudioClip audioClip; 
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.transform.tag == "Triangular" && other.gameObject.GetComponent<WaveMovement>().isAmplified)
        {
            GetComponent<AudioSource>().PlayOneShot(audioClip);
            Destroy(gameObject, audioClip.length);
            Destroy(other.gameObject);
        }
        else
        {
            Physics2D.IgnoreCollision(other.collider, GetComponent<Collider2D>(), true);
        }
    }
}
