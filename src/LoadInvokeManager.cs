/*
 * Changes scenes in two stages. It first loads the scene named Load additively and waits frame by
 * frame until that is done. It then finds the object named SceneLoadManager and asks it to load
 * the target scene from the source scene, passing the ads flag. The scene names are saved in
 * fields because only the later step uses them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadInvokeManager : MonoBehaviour
{
    private string loadSceneName;
    private string fromSceneName;
    private AsyncOperation async;

    [SerializeField] private GoogleAdsManager googleAdsManager;

    public void StartLoadScene(string loadSceneName, string fromSceneName, bool showAds)
    {
        this.loadSceneName = loadSceneName;
        this.fromSceneName = fromSceneName;

        StartCoroutine(LoadScene(showAds));
    }

    // シーンのロード中にコルーチンを実行する
    private IEnumerator LoadScene(bool showAds)
    {
        // シーンの読み込みを開始する
        async = SceneManager.LoadSceneAsync("Load", LoadSceneMode.Additive);

        // 読み込みが完了するまで待つ
        while (!async.isDone)
        {
            yield return null;
        }

        // Runs only after the Load scene has finished loading, since this step looks up
        // SceneLoadManager by name.
        StartLoadNextScene(showAds);
    }

    private void StartLoadNextScene(bool showAds)
    {
        GameObject.Find("SceneLoadManager").GetComponent<SceneLoadManager>().LoadNextScene(loadSceneName, fromSceneName, showAds);
    }
}
