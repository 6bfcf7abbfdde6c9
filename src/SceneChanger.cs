/*
 * Logs a message and then loads the scene with the given name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    public void ChangeScene(string name)
    {
        Debug.Log("Change scene");
        SceneManager.LoadScene(name);
    }
}
