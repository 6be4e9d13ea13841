/*
 * Spawns wave prefabs with their sounds for callers that find the controller by name. The type
 * string selects one of three prefab and clip-array pairs. CreateWave places a moving wave half a
 * unit beside its origin. CreateCollisionWave places a short-lived merged wave between two waves.
 * ChangeMusic swaps the camera's music clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour {

    public GameObject wave0;
    public GameObject wave1;
    public GameObject wave2;
    public Camera camera;
    /// <summary>
    /// Scratch fields that each spawn call overwrites. If CreateWave gets an unknown type, the
    /// default case leaves both fields as the previous call set them.
    /// </summary>
    private GameObject outputWave;

    public AudioClip enviriomentS;

    public AudioClip[] w0sounds;
    public AudioClip[] w1sounds;
    public AudioClip[] w2sounds;
    private AudioClip outputSound;

    public void ChangeMusic()
    {
        camera.GetComponent<AudioSource>().clip = enviriomentS;
        camera.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// directionLeft false spawns at +0.5 on x and the wave moves toward +X; true spawns at -0.5
    /// and it moves toward -X. The rotation used is this controller's, not the origin's.
    /// </summary>
    public void CreateWave (Transform origin, string waveType, bool directionLeft) {
        switch (waveType)
        {
            case "Sinusoidal":
                    outputWave = wave0;
                    outputSound = w0sounds[Random.Range(0, w0sounds.Length)];
            break;
            case "Cubic":
                    outputWave = wave1;
                    outputSound = w1sounds[Random.Range(0, w1sounds.Length)];
            break;
            case "Triangular":
                    outputWave = wave2;
                    outputSound = w2sounds[Random.Range(0, w2sounds.Length)];
            break;

                default:
                    print("Incorrect waveType");
                    break;
        }

        if (!directionLeft) {
            GameObject wave = Instantiate(outputWave, origin.position + new Vector3(0.5f, 0, 0), transform.rotation);
            wave.GetComponent<WaveMovement>().directionX = true;
            wave.GetComponent<AudioSource>().PlayOneShot(outputSound);
        }
        else {
            GameObject wave = Instantiate(outputWave, origin.position - new Vector3(0.5f, 0, 0), transform.rotation);
            wave.GetComponent<WaveMovement>().directionX = false;
            wave.GetComponent<AudioSource>().PlayOneShot(outputSound);
        }
	}

    public void CreateCollisionWave (Transform wave1, Transform wave2, string waveType, bool directionRight)
    {
        // Unlike CreateWave, any type other than Cubic or Triangular selects the Sinusoidal prefab
        // and sounds.
        outputWave = waveType == "Cubic" ? this.wave1 : waveType == "Triangular" ? this.wave2 : wave0;
        AudioClip[] sounds = waveType == "Cubic" ? w1sounds : waveType == "Triangular" ? w2sounds : w0sounds;
        outputSound = sounds[Random.Range(0, sounds.Length)];
        // The wave appears at the midpoint; for example, waves at x 2 and x 6 give x 4. It always
        // moves toward +X.
        GameObject wave = Instantiate(outputWave, (wave1.position + wave2.position)/2, transform.rotation);
        wave.GetComponent<WaveMovement>().directionX = true;
        wave.GetComponent<AudioSource>().PlayOneShot(outputSound);
        // With its collider disabled, the merged wave gets no collision or trigger events, so it
        // cannot merge again or be reflected or amplified.
        wave.GetComponent<Collider2D>().enabled = false;
        // Scale is the per-axis sum; for example, two waves of scale 0.5 give 1.0.
        wave.transform.localScale = new Vector3((wave1.localScale.x + wave2.localScale.x), (wave1.localScale.y + wave2.localScale.y), (wave1.localScale.z + wave2.localScale.z));
        // The merged wave is destroyed half a second after spawning.
        StartCoroutine(DestroyInSeconds(0.5f, wave));
    }

    IEnumerator DestroyInSeconds(float duration, GameObject gameObject)
    {
        yield return new WaitForSeconds(duration);
        DestroyObject(gameObject);
    }
}
