/*
 * Loads a Unity scene by its build index, through either a static or an instance method.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour {
    public static void StaticSetScene(int sceneIndex) {
        SceneManager.LoadScene(sceneIndex);
    }
    public void SetScene(int sceneIndex) {
        SceneManager.LoadScene(sceneIndex);
    }
}
