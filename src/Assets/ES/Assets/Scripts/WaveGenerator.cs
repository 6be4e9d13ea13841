using UnityEngine;

public class WaveGenerator : MonoBehaviour {

    public string type;
    public bool directionX = true;

    private GameController gameController;

    // Use this for initialization
    void Start () {
        gameController = GameObject.Find("GameController").GetComponent<GameController>();


        // The first wave comes after 2 s, then one every 3 s. directionX is passed as
        // directionLeft, so true spawns waves moving left.
        InvokeRepeating("GenerateWave", 2f, 3f);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void GenerateWave()
    {
        gameController.CreateWave(transform, type, directionX);
    }
}
