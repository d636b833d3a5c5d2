using UnityEngine.SceneManagement;

public static class ChangeScene
{
    /// <summary>
    /// Loads the scene with the given name, such as "Menu".
    /// </summary>
    public static void changeScene(string sceneName){
        SceneManager.LoadScene(sceneName);
    }
}
