/*
 * Drives the player character. Update latches key presses into flags, and FixedUpdate reads them
 * together with held keys to walk, jump, push down fast or bark, then clears them. Jumps and barks
 * start coroutines that wait 0.3 seconds before applying the impulse or asking the GameController
 * to spawn a wave of the chosen type. Touching Ground or a Sinusoidal-tagged object clears the
 * airborne flag, which gates jumping and barking. All three bark types share one two-second
 * cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterMovement : MonoBehaviour {
	public float speed, jump, fall;
    public AudioClip[] walkS, jumpS, groundS, barkS;
    private AudioClip outputSound;
    private AudioSource audioComponent;
    private bool walking = false;
    private float barkStart = 0.0F;
    private float barkCooldown = 2.0F;
    private string waveType;
    private bool isInAir = false;
    private GameController gameController;
    private Animator m_Anim;
    private bool createWave = false;
    private bool lookingLeft = false;
    /// <summary>
    /// Key-down flags are set in Update and read in FixedUpdate, so a press made between physics
    /// steps is not lost; they are cleared at the end of each FixedUpdate.
    /// </summary>
    private bool jumpKey, fallKey, sinusoidalKey, cubicKey, triangularKey;

    void Awake () {
        m_Anim = GetComponent<Animator>();
        audioComponent = GetComponent<AudioSource>();
    }

	// Use this for initialization
	void Start () {
        // Needs an object named GameController in the scene; if Find returns null, this line
        // throws a NullReferenceException.
        gameController = GameObject.Find("GameController").GetComponent<GameController>();
    }

    /// <summary>
    /// Started by name from FixedUpdate. After the delay it plays a random bark clip, spawns the
    /// wave and clears the Bark animator flag. lookingLeft is read after the delay, so turning
    /// during those 0.3 s changes the wave's direction.
    /// </summary>
    IEnumerator Bark(string type)
    {
        yield return new WaitForSeconds(0.3f);
        int index = Random.Range(0, barkS.Length);
        outputSound = barkS[index];
        print(outputSound);
        audioComponent.PlayOneShot(outputSound);
        CreateWave(type);
        m_Anim.SetBool("Bark", false);
    }

    /// <summary>
    /// isInAir is already true while this waits, so no second jump can start before landing.
    /// </summary>
    IEnumerator Jump()
    {
        yield return new WaitForSeconds(0.3f);
        GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jump), ForceMode2D.Impulse);
        m_Anim.SetBool("JumpL", false);
    }

    /// <summary>
    /// Plays a random footstep clip once at the character's current position.
    /// </summary>
    public void Step(int i)
    {     
        int index = Random.Range(0, walkS.Length);
        AudioSource.PlayClipAtPoint(walkS[index], transform.position);
    }
	
	// Update is called once per frame
	void Update () {
		// The |= keeps a press latched across several frames until FixedUpdate clears it.
		jumpKey |= Input.GetKeyDown("w");
		fallKey |= Input.GetKeyDown("s");
		sinusoidalKey |= Input.GetKeyDown("h") || Input.GetKeyDown("joystick button 1");
		cubicKey |= Input.GetKeyDown("j") || Input.GetKeyDown("joystick button 2");
		triangularKey |= Input.GetKeyDown("k") || Input.GetKeyDown("joystick button 3");
	}

	void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime is the fixed step; for example, speed 5 with a 0.02 s
		// step gives 0.1 units.
		float step = speed * Time.deltaTime; // calculate distance to move
        m_Anim.SetBool("WalkL", false);

        if (Input.GetKey("a") || Input.GetKey("joystick button 4")) //Left movement
        {
            walking = true;
            // Facing comes from the sign of the x scale: positive for left, negative for right.
            // lookingLeft records the facing for wave direction.
            transform.localScale = new Vector3(0.33f, 0.33f, 0.33f);
            lookingLeft = true;
            m_Anim.SetBool("WalkL", true);
			// MoveTowards toward a point one unit away moves at most step. If both keys are held,
			// both blocks run, the moves cancel and the right-facing scale is left in place.
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x - 1, transform.position.y , transform.position.z), step);
		}
		if (Input.GetKey("d") || Input.GetKey("joystick button 5"))
		{
            walking = true;
            m_Anim.SetBool("WalkL", true);
            transform.localScale = new Vector3(-0.33f, 0.33f, 0.33f);
            lookingLeft = false;
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x + 1, transform.position.y, transform.position.z), step);
		}

        // The gamepad button is checked as held, not latched, but isInAir still allows only one
        // jump until landing.
        if (jumpKey || Input.GetKey("joystick button 0")) //Jump
        {
            if (!isInAir)
            {
                int index = Random.Range(0, jumpS.Length);
                outputSound = jumpS[index];
                audioComponent.PlayOneShot(outputSound);
                isInAir = true;
                m_Anim.SetBool("isGround", false);
                StartCoroutine("Jump");
                m_Anim.SetBool("JumpL", true);
            }
        }

        // Pushes down with the same size of impulse as the jump, and only while airborne.
        if (fallKey) //FallFast
        {
            if (isInAir)
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -jump), ForceMode2D.Impulse);
            }
        }

        if (sinusoidalKey) //Bark
        {
            if (!isInAir)
            {
                // The shared barkStart means a bark of any type starts the cooldown for all three.
                // If several bark keys are latched in one step, only the first type checked fires.
                if (Time.time > barkStart + barkCooldown)
                {
                    barkStart = Time.time;
                    m_Anim.SetBool("Bark", true);
                    StartCoroutine("Bark", "Sinusoidal");
                }
            }
        }

        if (cubicKey) //Bark
        {
            if (!isInAir)
            {
                if (Time.time > barkStart + barkCooldown)
                {
                    barkStart = Time.time;
                    m_Anim.SetBool("Bark", true);
                    StartCoroutine("Bark", "Cubic");
                }
            }
        }

        if (triangularKey) //Bark
        {
            if (!isInAir)
            {
                if (Time.time > barkStart + barkCooldown)
                {
                    barkStart = Time.time;
                    m_Anim.SetBool("Bark", true);
                    StartCoroutine("Bark", "Triangular");
                }
            }
        }
        jumpKey = fallKey = sinusoidalKey = cubicKey = triangularKey = false;
    }

    void CreateWave(string type)
    { 
        gameController.CreateWave(transform, type, lookingLeft);
    }

    /// <summary>
    /// Ground and Sinusoidal-tagged contacts both count as landing: they play the landing sound,
    /// set isGround and allow jumping again.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Ground")
        {
            int index = Random.Range(0, groundS.Length);
            outputSound = groundS[index];
            audioComponent.PlayOneShot(outputSound);
            m_Anim.SetBool("isGround", true);
            isInAir = false;
        }

        // Each contact with an object named MUSIC sets the camera's clip and restarts it.
        if (collision.gameObject.name == "MUSIC")
        {
            gameController.ChangeMusic();
        }

        if (collision.gameObject.tag == "Sinusoidal")
        {
            int index = Random.Range(0, groundS.Length);
            outputSound = groundS[index];
            audioComponent.PlayOneShot(outputSound);
            m_Anim.SetBool("isGround", true);
            isInAir = false;
        }
        // From this contact on, this Cubic collider and the player no longer collide, so the wave
        // passes through.
        if(collision.transform.tag == "Cubic") {
            Physics2D.IgnoreCollision(collision.collider, GetComponent<Collider2D>());
        }

        // Touching the Diamond ends the application.
        if(collision.transform.tag == "Diamond") {
            Application.Quit();
        }
	}
}
