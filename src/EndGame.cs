/*
 * Switches to the named scene through SceneManager.LoadScene, as the main menu button does.
 */
using UnityEngine.SceneManagement;

public static class EndGame
{
    public static void ChangeScene(string scene)
    {
        SceneManager.LoadScene(scene);
    }
}
