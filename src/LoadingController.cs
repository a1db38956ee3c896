/*
 * Clears GameManager.isMSGamePlay and, for type 0, shows a random loading background. It then
 * restores the time scale and loads the next scene asynchronously while a bar fills. Type 0 picks
 * GamePlay or Main from GameManager.indexLoading; any other type goes to Menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class LoadingController : MonoBehaviour
{
    public Image clipBar, ImageLoading;
    public int type;
    // Start is called before the first frame update

    private void Awake()
    {
        GameManager.isMSGamePlay = false;
        if(type == 0)
        {
            LoadingBackground();
        }
    }
    void LoadingBackground()
    {        
        // The integer Random.Range excludes its maximum, so this picks 0, 1 or 2 and loads one of
        // Loading/0 to Loading/2.
        int randId = Random.Range(0, 3);
        ImageLoading.sprite = Resources.Load<Sprite>("Loading/" + randId);
        ImageLoading.SetNativeSize();
    }
    void Start()
    {
        // Sets normal speed before loading, so the next scene starts with a time scale of 1.
        Time.timeScale = 1;
        RunLoading();
    }
    public void RunLoading()
    {
        if(type == 0)
        {
            // Only indexLoading values 0 and 1 start a load; any other value leaves this scene
            // where it is.
            if (GameManager.indexLoading == 1)
            {
                LoadScene("GamePlay");
            }
            else if (GameManager.indexLoading == 0)
            {
                LoadScene("Main");
            }
        }
        else
        {
            LoadScene("Menu");
        }        
    }
    void LoadScene(string _name)
    {
        StartCoroutine(LoadingProcess(_name, clipBar));
    }
    IEnumerator LoadingProcess(string _name, Image loadingBar)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(_name);
        // Holding activation makes Unity stop reporting progress at 0.9 until activation is
        // allowed.
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            // Adding 0.1 lets the bar reach 1.0 at the 0.9 hold point.
            loadingBar.fillAmount = async.progress + 0.1f;
            if(async.progress >= 0.9f)
            {
                async.allowSceneActivation = true;
                // After activation is allowed, the scene switch finishes without this coroutine,
                // so it stops here.
                yield break;
            }
            yield return null;
        }
    }
}
