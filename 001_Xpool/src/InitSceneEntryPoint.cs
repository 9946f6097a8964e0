/*
 * Waits one second after the scene starts, then loads the scene whose build index comes right
 * after the active one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitSceneEntryPoint : MonoBehaviour
{
    private void Start()
    {
        StartCoroutine(LoadNextScene());
    }

    private System.Collections.IEnumerator LoadNextScene()
    {
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
