/*
 * Singleton that tracks which menu screen is shown and switches panels. BackAction, also fired by
 * Escape, steps back one screen, closing a car popup before leaving the car screen, and is ignored
 * while a panel animates or the rate panel is open. RatePanel reaches level select through the
 * rate panel until the player has rated.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public CarPanel carPanel;
    public MenuPanel menuPanel;
    public LevelPanel levelPanel;
    public RatePanel ratePanel;
    /// <summary>
    /// Starts at the enum's default value; BackAction handles only Car and Level, so Back does
    /// nothing in any other state.
    /// </summary>
    private MenuStatus menuStatus;
    public bool popup;
    public bool isAnimating;
    public static MenuManager Instance;


    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // When the game is paused on entry, the main menu is skipped.
        if (GameManager.Instance.isPause)
        {
            GameManager.Instance.SkipMenu();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackAction();
        }
    }

    public void BackAction()
    {
        if (isAnimating)
            return;
        if (ratePanel.isActiveAndEnabled)
            return;
        switch (menuStatus)
        {
            case MenuStatus.Car:
                if (popup)
                {
                    carPanel.ClosePopup();
                    popup = false;
                }
                else
                {
                    menuStatus = MenuStatus.Main;
                    carPanel.Close();
                    menuPanel.Open();
                }

                break;
            case MenuStatus.Level:
                menuStatus = MenuStatus.Car;
                levelPanel.Close();
                carPanel.Open();
                break;
        }
    }

    public void RatePanel()
    {
        if (!GameManager.Instance.hasAlreadyRate)
        {
            // Both steps are joined into one multicast delegate; invoking it runs LevelSelect then
            // carPanel.Close, the same as the already-rated path.
            ratePanel.Open((Action)LevelSelect + (Action)carPanel.Close);
            return;
        }

        LevelSelect();
        carPanel.Close();
    }

    public void OnSkipMenu()
    {
        CarSelect();
    }

    public void OnStartMenu()
    {
        menuPanel.Open();


        AdManager.Instance.OnBannerShow();
    }

    public void LevelSelect()
    {
        menuStatus = MenuStatus.Level;
        levelPanel.Open();
        carPanel.Close();
    }

    public void CarSelect()
    {
        AdManager.Instance.OnInterstitialShow();
        menuStatus = MenuStatus.Car;
        carPanel.Open();
        menuPanel.Close();
    }
}
