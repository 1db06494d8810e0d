/*
 * Loads the named scene through SceneManager, replacing the scenes now open.
 */
using UnityEngine.SceneManagement;

public class SceneController : Singleton<SceneController>
{
    public void GoToScene(string name)
    {
        SceneManager.LoadScene(name);
    }
}
