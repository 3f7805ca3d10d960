/*
 * Waits five seconds after Start, then loads the "Init" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashControl : MonoBehaviour
{
    void Start()
    {
        Debug.Log("[splash scene] to start");
         
        // Invoke finds the method by its name as a string, so renaming LoadNextScene silently
        // breaks this call.
        Invoke("LoadNextScene", 5);
    }

    void LoadNextScene()
    {
        SceneManager.LoadScene("Init");
    }
}
