/*
 * Persistent singleton that holds the game flags and the current stage. It broadcasts state
 * changes through GameStatusAction delegates that other components subscribe to. It stores the
 * highest reached stage in PlayerPrefs under "stage", and pauses the game by setting
 * Time.timeScale. Stage changes run through SelectStage, which raises start, saves, and hands the
 * scene load to LoadingPanel.
 */
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public bool isTest;
    public bool inGameTest;
    [Space(10)]
    public bool isGameOver;
    public bool isPause;
    private const int maxLevel = 6;

    public bool hasAlreadyRate;
    public int stage;

    public GameStatusAction start;
    public GameStatusAction gameOver;
    public GameStatusAction complete;
    public GameStatusAction pause;
    public GameStatusAction resume;
    public GameStatusAction exit;

    public static GameManager Instance;

    private void Awake()
    {
        // A copy created when a scene reloads destroys itself, so the first instance and its
        // delegate subscribers survive.
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    IEnumerator Start()
    {
        // Waits one frame so every other Start, including the start subscriptions, has run before
        // the in-game test raises start.
        yield return null;
        if (inGameTest) StartStage();
    }

    public int GetMaxStage()
    {
        return PlayerPrefs.GetInt("stage", 0);
    }

    public void Save()
    {
        PlayerManager.Instance.Save();
        // Money is always saved, but the stage only when it beats the stored maximum; replaying
        // stage 2 with 4 saved keeps 4.
        if (stage <= GetMaxStage()) return;
        PlayerPrefs.SetInt("stage", stage);
    }

    public void SelectStage(int level)
    {
        // Reaching maxLevel (6) returns to scene 0 instead of starting a stage.
        if (level == maxLevel)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            return;
        }
        stage = level;
        StartStage();
        Save();
        LoadingPanel.Instance.Loading();
    }

    public void Next()
    {
        Save();
        // GameOver is raised before tweens and coroutines are cancelled, so its handlers run
        // before the teardown and the next stage loads.
        GameOver();
        LeanTween.cancelAll();
        MEC.Timing.KillCoroutines();
        SelectStage(stage + 1);
    }

    public void StartStage()
    {
        start?.Invoke();
        isPause = false;
        isGameOver = false;
    }

    public void SkipMenu()
    {
        exit?.Invoke();
    }

    public void Complete() 
    {
        isGameOver = true;
        complete?.Invoke();
    }

    public void Restart()
    {
        isGameOver = false;
        // Restores time scale without raising resume, since the scene is about to reload.
        Resume(false);
        LeanTween.cancelAll();
        MEC.Timing.KillCoroutines();
        LoadingPanel.Instance.Loading();
    }

    public void Exit()
    {
        Resume(false);
        // Set after Resume(false), so isPause stays true while timeScale is back to 1 for the
        // scene load.
        isPause = true;
        PlayerManager.Instance.StopMovement();
        LeanTween.cancelAll();
        MEC.Timing.KillCoroutines();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    public void GameOver()
    {
        isGameOver = true;
        gameOver?.Invoke();
    }

    public void Pause()
    {
        // A time scale of 0 freezes everything driven by scaled time, such as the Time.deltaTime
        // movement elsewhere, until Resume sets it back to 1.
        Time.timeScale = 0;    
        isPause = true;
        pause?.Invoke();
    }

    public void Resume(bool isInvoke = true)
    {
        Time.timeScale = 1;
        isPause = false;
        if (isInvoke) resume?.Invoke();
    }

    public delegate void GameStatusAction();
}
