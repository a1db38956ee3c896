/*
 * Sets up DOTween and sets the localization language to Vietnamese when the device uses it,
 * otherwise to English. It pads the saved quest lists to their full sizes. The start button then
 * goes to the Loading scene, which reads indexLoading 0 as a request for Main.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using I2.Loc;
public class MenuController : MonoBehaviour
{
    // Start is called before the first frame update

    private void Awake()
    {
        // Runs in Awake so DOTween is set up before any Start method creates a tween.
        DOTween.Init();
    }
    void Start()
    {
        if(Application.systemLanguage == SystemLanguage.Vietnamese)
        {
            LocalizationManager.CurrentLanguage = SystemLanguage.Vietnamese.ToString();
        }
        else
        {
            LocalizationManager.CurrentLanguage = SystemLanguage.English.ToString();
        }
        // check load dc list mission
        LoadDataMission();
    }
    void LoadDataMission()
    {
        // Adds blank quests only for the missing indexes; for example, 26 saved entries gain
        // entries 26 to 29, and existing entries stay unchanged.
        if(DataController.ListSystemQuest.Count < 30)
        {
            for (int i = DataController.ListSystemQuest.Count; i < 30; i++)
            {                
                DataController.ListSystemQuest.Add(QuestMain.Create(i, 0, 0, 0));
            }
        }
        // The daily list gets the same padding up to six entries, each new one created with its
        // own index.
        if(DataController.ListQuestDaily.Count < 6)
        {
            for (int i = DataController.ListQuestDaily.Count; i < 6; i++)
            {                
                DataController.ListQuestDaily.Add(QuestMain.Create(i, 0, 0, 0));
            }
        }
        
    }    
    public void OnclickStart()
    {
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }
}
