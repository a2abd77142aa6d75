/*
 * Singleton that switches scenes by enum. It records the previous scene so BackScene can return to
 * it, derives the scene name from the enum, and loads it asynchronously. isChangeScene stays true
 * until loading finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MySceneManager : Singleton<MySceneManager>
{
    public EScene oldScene;
    public EScene currentScene;

    [HideInInspector]
    public bool isChangeScene;

    public override void Init()
    {

    }

    public void ChangeScene(EScene scene)
    {
        isChangeScene = true;
        oldScene = currentScene;
        currentScene = scene;
        // Underscores are removed from the enum name, so CLASSIC_GAME loads the scene named
        // CLASSICGAME.
        string sceneName = scene.ToString().Replace("_",string.Empty);
        StartCoroutine(StartChangeScene(sceneName));
    }

    public void BackScene()
    {
        ChangeScene(oldScene);
    }

    private IEnumerator StartChangeScene(string sceneName)
    {
        AsyncOperation asyncLoadlevel = SceneManager.LoadSceneAsync(sceneName);
        while (!asyncLoadlevel.isDone || asyncLoadlevel.progress < 1.0f)
        {
            yield return new WaitForFixedUpdate();
        }

        isChangeScene = false;
    }
}
