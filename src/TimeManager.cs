/*
 * Counts down the level timer each frame, except during game over, pause, ads or cinematics,
 * notifying timeUpdate listeners and calling GameManager.GameOver at or below zero.
 */
using MEC;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public float currentTime = maxTime;
    public delegate void TimeUpdate(float t);
    public TimeUpdate timeUpdate;
    public const float maxTime = 120;
    public const float additionalTime = 50;
    public static TimeManager Instance;


    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        currentTime = maxTime;
    }

    void Update()
    {
        if (GameManager.Instance.isGameOver)
            return;
        if (GameManager.Instance.isPause)
            return;
        if (AdManager.Instance.isShowingAds)
            return;
        if(CinematicManager.Instance.isShowing)
            return;
        currentTime -= Time.deltaTime;
        timeUpdate?.Invoke(currentTime);

        if (currentTime <= 0)
        {
            GameManager.Instance.GameOver();
        }
    }

    public void AddTime()
    {
        // Adds a flat 50 seconds plus a tenth of what remains: with 30 left, 30 + 50 + 3 = 83.
        currentTime += additionalTime + currentTime / 10;
        timeUpdate?.Invoke(currentTime);
    }
}
