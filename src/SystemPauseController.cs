/*
 * Pause panel buttons; each restores Time.timeScale to 1 first, so neither the game nor the loaded
 * scene keeps a changed time scale. Home and replay go through "Loading" with indexLoading 0 and
 * 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SystemPauseController : MonoBehaviour
{
    public void OnclickContinue()
    {
        Time.timeScale = 1;
        Destroy(this.gameObject);
    }

    public void OnclickHome()
    {
        AudioController.Instance.SoundBtnAll();
        Time.timeScale = 1;
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }
    public void OnclickReplay()
    {
        AudioController.Instance.SoundBtnAll();
        Time.timeScale = 1;
        GameManager.indexLoading = 1;
        SceneManager.LoadScene("Loading");
    }
}
