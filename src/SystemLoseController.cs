/*
 * Lose screen: on Start it plays the lose sound and lets AdsFullController decide on a full-screen
 * ad. Each button loads the "Loading" scene, with GameManager.indexLoading 0 for home and 1 for
 * replay, and the upgrade button also stores its argument in GameManager.indexMain.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SystemLoseController : MonoBehaviour
{
    public int crrStage;
    public Sprite[] spriteHeroShow;
    public AdsFullController _adsFull;

    // Start is called before the first frame update
    void Start()
    {
        AudioController.Instance.SoundLose();
        _adsFull.CheckshowAdsFull();
    }
    public void OnclickHome()
    {
        AudioController.Instance.SoundBtnAll();
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }
    public void OnclickReplay()
    {
        AudioController.Instance.SoundBtnAll();
        GameManager.indexLoading = 1;
        SceneManager.LoadScene("Loading");
    }
    public void OnclickBtnUpgradePower(int idUp)
    {
        GameManager.indexMain = idUp;
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }
}
