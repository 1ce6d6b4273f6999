/*
 * Returns to the "Game Select" scene through the scene's SceneLoader instead of closing the
 * application.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour
{

    private SceneLoader sceneLoader;
    // Start is called before the first frame update
    void Start()
    {
        sceneLoader = FindObjectOfType<SceneLoader>();
    }

    public void Quit()
    {
        sceneLoader.LoadSelect();
    }
}
