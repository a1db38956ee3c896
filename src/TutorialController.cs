using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial overlay. A screen places it over the pointed button (moved in at sibling index 1)
/// and tells it which screen it belongs to; a click on the button takes the next step.
/// GameManager.Tutorial is the saved step, GameManager.TutorialNoSave the sub-step of the screen
/// in front.
/// </summary>
public class TutorialController : MonoBehaviour
{
    MonoBehaviour screen;

    public void MainControllerTut(MainController main)
    {
        screen = main;
    }
    public void SelectMapTut(SelectMapController selectMap)
    {
        screen = selectMap;
    }
    public void WindowStageTut(WindowStage windowStage)
    {
        screen = windowStage;
    }
    public void UIGamePlayTut(UIGamePlay gamePlay)
    {
        screen = gamePlay;
    }
    public void SystemWinControllerTut(SystemWinController systemWin)
    {
        screen = systemWin;
    }
    public void SystemHeroTut(SystemHero systemHero)
    {
        screen = systemHero;
    }
    public void SystemWeaponTut(SystemWeapon systemWeapon)
    {
        screen = systemWeapon;
    }
    public void SystemUnitTut(SystemUnit systemUnit)
    {
        screen = systemUnit;
    }
    public void SystemTowerTut(SystemTower systemTower)
    {
        screen = systemTower;
    }

    /// <summary>
    /// Runs after the button's own action. The pointed button loses the listener that led here,
    /// the screen gets its next step, and the overlay goes, taking along a button the screen did
    /// not move back.
    /// </summary>
    public void OnclickHandTutorial()
    {
        if (transform.childCount > 1)
        {
            Button pointed = transform.GetChild(1).GetComponent<Button>();
            if (pointed != null)
            {
                pointed.onClick.RemoveAllListeners();
            }
        }

        if (screen is MainController main)
        {
            // Steps 1 to 4 open an upgrade screen; steps 0 and 5 leave for the map.
            if (GameManager.Tutorial >= 1 && GameManager.Tutorial <= 4)
            {
                main.btnComeBack(GameManager.Tutorial - 1);
                GameManager.TutorialNoSave = 0;
            }
        }
        else if (screen is SelectMapController)
        {
            GameManager.TutorialNoSave = 0;
        }
        else if (screen is WindowStage windowStage)
        {
            StepWindowStage(windowStage);
        }
        else if (screen is UIGamePlay gamePlay)
        {
            StepGamePlay(gamePlay);
        }
        else if (screen is SystemHero hero)
        {
            StepUpgrade(hero.AfterTutorialUpgrade, hero.OnclickCloseTut);
        }
        else if (screen is SystemWeapon weapon)
        {
            StepUpgrade(weapon.AfterTutorialUpgrade, weapon.OnclickCloseTut);
        }
        else if (screen is SystemUnit unit)
        {
            StepUpgrade(unit.AfterTutorialUpgrade, unit.OnclickCloseTut);
        }
        else if (screen is SystemTower tower)
        {
            StepUpgrade(tower.AfterTutorialUpgrade, tower.OnclickCloseTut);
        }
        // The win screen has already set Tutorial 1; Home simply leaves for Main.

        Destroy(gameObject);
    }

    /// <summary>
    /// Continue, then the first unit, then Battle. Step 5 keeps the squad as it is: Continue leads
    /// straight on to Battle, which advances the tutorial to 6.
    /// </summary>
    void StepWindowStage(WindowStage windowStage)
    {
        switch (GameManager.TutorialNoSave)
        {
            case 0 when GameManager.Tutorial == 5:
                GameManager.TutorialNoSave = 2;
                windowStage.AfterTutorialPickUnit();
                break;
            case 0:
                GameManager.TutorialNoSave = 1;
                windowStage.AfterTutorialContinue();
                break;
            case 1:
                GameManager.TutorialNoSave = 2;
                windowStage.AfterTutorialPickUnit();
                break;
            default:
                GameManager.TutorialNoSave = 0;
                if (GameManager.Tutorial == 5)
                {
                    GameManager.Tutorial = 6;
                }
                break;
        }
    }

    /// <summary>
    /// Step 0: attack, gun, skill 1, then unit card 0, after which pause comes back. Step 6: unit
    /// card 1 ends the tutorial.
    /// </summary>
    void StepGamePlay(UIGamePlay gamePlay)
    {
        if (GameManager.Tutorial == 6)
        {
            gamePlay.AfterTutorialUnit(1);
            GameManager.Tutorial = 7;
            return;
        }
        switch (GameManager.TutorialNoSave)
        {
            case 0:
                GameManager.TutorialNoSave = 1;
                gamePlay.AfterTutorialAttack();
                break;
            case 1:
                GameManager.TutorialNoSave = 2;
                gamePlay.AfterTutorialGun();
                break;
            case 2:
                GameManager.TutorialNoSave = 3;
                gamePlay.AfterTutorialSkill1();
                break;
            default:
                GameManager.TutorialNoSave = 4;
                gamePlay.AfterTutorialUnit(0);
                gamePlay.btnPause.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Upgrade, then Close. The Close click advances the tutorial before the screen's tutorial
    /// close, which has Main point at the next button.
    /// </summary>
    void StepUpgrade(System.Action afterUpgrade, System.Action closeTut)
    {
        if (GameManager.TutorialNoSave == 0)
        {
            GameManager.TutorialNoSave = 1;
            afterUpgrade();
        }
        else
        {
            GameManager.TutorialNoSave = 0;
            GameManager.Tutorial++;
            closeTut();
        }
    }
}
