/*
 * Controls a single wave. Each physics step moves it along plus or minus X, can shrink it, and
 * destroys it once its x scale falls below 0.07. Triggers flip its direction, stop it or amplify
 * it. On collision, two same-type waves merge through the GameController, and a
 * rock-paper-scissors rule settles mixed types: Triangular loses to Sinusoidal, Sinusoidal to
 * Cubic, and Cubic to Triangular.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaveMovement : MonoBehaviour {
    private GameController gameController;
    public bool move = true;
    public float speed = 1;
    public float reduceSpeed = 0.001f;
    public bool reduceScale = false;
    public bool directionX = true; //(true = X, false = -X)
    public bool isAmplified = false;
    /// <summary>
    /// Counts FixedUpdate calls, not seconds. Merging needs more than 100, which is 2 s at a 0.02 s
    /// fixed step.
    /// </summary>
    private float lifeSpan = 0;

    // Use this for initialization
    void Start () {
        gameController = GameObject.Find("GameController").GetComponent<GameController>();


    }
	// Update is called once per frame
	void Update () {

    }

	void FixedUpdate () {
        lifeSpan++;

        if (move)
        {
            if (directionX)
            {
                // speed / 10 is a distance per step that is not scaled by time; for example, speed
                // 1 moves 0.1 units each physics step.
                transform.position = Vector3.MoveTowards(transform.position, transform.position + new Vector3(1, 0, 0), speed / 10);
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, transform.position - new Vector3(1, 0, 0), speed / 10);
            }

            if (reduceScale)
            {
                // Lerping toward 0 shrinks each axis by reduceSpeed as a fraction every step; for
                // example, 0.001 takes 1.0 to 0.999.
                transform.localScale = new Vector3(Mathf.Lerp(transform.localScale.x, 0, reduceSpeed), Mathf.Lerp(transform.localScale.y, 0, reduceSpeed), Mathf.Lerp(transform.localScale.z, 0, reduceSpeed));
            }
        }

        // The size check runs even when move is false, so a wave stopped by a Border stays until
        // something else removes it.
        if (transform.localScale.x < 0.07) {
            Destroy(gameObject);
        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "DirectionChanger")
        {
            // DirectionChanger and Reflect both simply reverse the current direction.
            directionX = !directionX;
        }
        if (other.tag == "Border")
        {
            move = false;
        }
        if (other.tag == "Reflect")
        {
            if (directionX)
            {
                directionX = false;
            }
            else
            {
                directionX = true;
            }
        }

        if(other.gameObject.tag == "AmplifierIn")
        {
            // Triples the size and hides the sprite until AmplifierOut sets it back to white.
            // isAmplified is what lets Triangular waves break Glass.
            transform.localScale = new Vector3(transform.localScale.x * 3, transform.localScale.y * 3, transform.localScale.z * 3);
            GetComponent<SpriteRenderer>().color = Color.clear;
            Physics2D.IgnoreCollision(other, GetComponent<Collider2D>(), true);
            isAmplified = true;

        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the glass check below still runs after
    /// rockPaperScissors destroys this wave.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other) {

        checkWaveCollision(other);
        rockPaperScissors(other);

        // Glass's own collision handler applies the same amplified Triangular rule on its side.
        if (other.transform.tag == "Glass") {
            if (tag == "Triangular")
            {
                if (isAmplified)
                {
                    Destroy(other.gameObject, other.gameObject.GetComponent<Glass>().audioClip.length);
                    Destroy(gameObject);
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if(other.transform.tag == "AmplifierOut")
        {
            GetComponent<SpriteRenderer>().color = Color.white;
        }
    }

    /// <summary>
    /// Lets the pair collide again after the delay that checkWaveCollision sets.
    /// </summary>
    IEnumerator RestoreCollision(float duration, Collision2D other)
    {
        yield return new WaitForSeconds(duration);
        Physics2D.IgnoreCollision(other.collider, GetComponent<Collider2D>(), false);
    }

    void rockPaperScissors(Collision2D other) {

        // Only the losing side destroys itself. For example, when Sinusoidal meets Cubic, the
        // Sinusoidal wave takes the Cubic case and is destroyed, while the Cubic wave takes the
        // Sinusoidal case and survives.
        switch (other.gameObject.tag)
        {
            case "Sinusoidal":
                if (tag == "Triangular")
                {
                    Destroy(gameObject);
                }
            break;

            case "Cubic":
                if (tag == "Sinusoidal")
                {
                    Destroy(gameObject);
                }
                break;

            case "Triangular":
                if (tag == "Cubic")
                {
                    Destroy(gameObject);
                }
            break;

            default:
                break;
        }
    }

    void checkWaveCollision (Collision2D other) {
        // Both waves of a same-type pair run this. Only a wave moving toward +X asks for the
        // merged wave, so a head-on pair spawns one. The pair then passes through each other for
        // one second.
        if (other.gameObject.tag == tag && lifeSpan > 100)
        {
            if (directionX)
            {
                gameController.CreateCollisionWave(transform, other.transform, tag, directionX);
            }
            Physics2D.IgnoreCollision(other.collider, GetComponent<Collider2D>());
            StartCoroutine(RestoreCollision(1f, other));
        }
    }
}
