/*
 * Button handler: a negative index quits the application, and any other index loads the scene
 * named THE GAME.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour {
	// Use this for initialization
    void Start () {
	}

    public void NextLevelButton(int index)
    {
        if (index < 0)
        {
            print("Adios!");
            Application.Quit();
        }
        else
        {
            print(index);
            SceneManager.LoadScene("THE GAME");
        }
    }
}
