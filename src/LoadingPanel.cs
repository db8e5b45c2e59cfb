/*
 * Runs the loading screen for scene changes. Loading loads Level_1 and then raises GameManager's
 * start; LoadingExit loads MainMenu and then raises exit. Both fill the image in stages: a tween
 * from 0.1 to 0.5, a wait of the same length, then an async load whose activation is held back.
 * Once the load is ready, the fill jumps to 0.6 and eases to 1 over loadingTime before the scene
 * is let in. Instance is overwritten by each new copy, and the panel hides itself in Start.
 */
using System.Collections;
using MEC;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class LoadingPanel : MonoBehaviour
{
    public Image image;

    /// <summary>
    /// Base duration in seconds; test mode shortens it to 0.1 and the shorter value stays for later
    /// loads.
    /// </summary>
    float loadingTime = 10f;

    public static LoadingPanel Instance;

    void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
       gameObject.SetActive(false);
    }

    public void LoadingExit()
    {
        gameObject.SetActive(true);
        Timing.RunCoroutine(LoadExitAsync());
    }

    public void Loading()
    {
        gameObject.SetActive(true);
        Timing.RunCoroutine(LoadAsync());
    }

    IEnumerator<float> LoadAsync()
    {
        if (GameManager.Instance.isTest) loadingTime = 0.1f;
        image.fillAmount = 0f;

        //Delay at start before load the scene
        yield return Timing.WaitForSeconds(1f);

        //Set Loading to half
        bool isDone = false;
        // With 10 s, the bar tweens for 5 s and then waits 5 s more, so about 11 s pass, counting
        // the 1 s delay, before the scene load starts.
        float half = loadingTime / 2f;

        LeanTween.value(0.1f, 0.5f, half).setOnUpdate((float f) =>
        {
            image.fillAmount = f;
        }).setOnComplete(() =>
        {
            isDone = true;
        });

        // The flag is set by the tween's completion callback; yielding 0 in MEC waits one frame
        // per check.
        while (!isDone)
        {
            yield return 0;
        }
        
        yield return Timing.WaitForSeconds(half);

        //Load next scene
        AsyncOperation operation = SceneManager.LoadSceneAsync((int)Level.Level_1);
        // With activation held, Unity's progress stops at 0.9 until allowSceneActivation becomes
        // true.
        operation.allowSceneActivation = false;

        while (!operation.isDone)
        {
            // The !allowSceneActivation test makes this block run once, since the flag is set true
            // at its end.
            if (operation.progress >= 0.9f && !operation.allowSceneActivation)
            {
                image.fillAmount = 0.6f;
                LeanTween.value(image.fillAmount, 1f, loadingTime).setOnUpdate((float f) =>
                {
                    image.fillAmount = f;
                });

                yield return Timing.WaitForSeconds(loadingTime);
                operation.allowSceneActivation = true;
            }

            yield return 0;
        }

        // Raised only after the new scene is active, so start handlers like PlayerManager.GetCar
        // can find that scene's objects.
        GameManager.Instance.StartStage();
    }

    IEnumerator<float> LoadExitAsync()
    {
        if (GameManager.Instance.isTest) loadingTime = 0.1f;
        image.fillAmount = 0f;
        //Set Loading to half
        bool isDone = false;
        // A quarter instead of a half: with 10 s the first tween and the following wait take 2.5 s
        // each.
        float quarter = loadingTime / 4f;

        LeanTween.value(0.1f, 0.5f, quarter).setOnUpdate((float f) =>
        {
            image.fillAmount = f;
        }).setOnComplete(() =>
        {
            isDone = true;
        });

        while (!isDone)
        {
            yield return 0;
        }

        yield return Timing.WaitForSeconds(quarter);

        //Load next scene
        AsyncOperation operation = SceneManager.LoadSceneAsync((int)Level.MainMenu);
        operation.allowSceneActivation = false;

        while (!operation.isDone)
        {
            if (operation.progress >= 0.9f && !operation.allowSceneActivation)
            {
                image.fillAmount = 0.6f;
                LeanTween.value(image.fillAmount, 1f, loadingTime).setOnUpdate((float f) =>
                {
                    image.fillAmount = f;
                });

                yield return Timing.WaitForSeconds(loadingTime);
                operation.allowSceneActivation = true;
            }

            yield return 0;
        }

        // Raises GameManager's exit event once the menu scene is active.
        GameManager.Instance.SkipMenu();
    }
}
