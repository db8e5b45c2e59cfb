/*
 * Animates the main-menu buttons in: Open records the resting position, flags MenuManager as
 * animating, and starts a MEC coroutine. The coroutine pushes every button off to the left, tweens
 * each one back with an ease-out-back half a second apart, and re-enables them after the last
 * tween's duration plus one second.
 */
using System.Collections;
using System.Collections.Generic;
using MEC;
using UnityEngine;
using UnityEngine.UI;

public class MenuPanel : MonoBehaviour
{
    private float timer = 3f;
    public RectTransform[] buttonsTransform;
    private Vector2 defPosition = Vector2.zero;

    public void Open()
    {
        gameObject.SetActive(true);
        // The home position is captured once, from the first button only, and every button is
        // tweened to it; a zero position counts as not yet captured.
        if (defPosition == Vector2.zero)
        {
            defPosition = buttonsTransform[0].anchoredPosition;
        }

        MenuManager.Instance.isAnimating = true;
        Timing.RunCoroutine(TransitionAsync());
    }


    public void Close()
    {
        gameObject.SetActive(false);
    }

    IEnumerator<float> TransitionAsync()
    {
        if (GameManager.Instance.isTest)
        {
            timer = 1;
        }

        foreach (var b in buttonsTransform)
        {
            b.anchoredPosition = new Vector2(-1000, b.anchoredPosition.y);
            var button = b.gameObject.GetComponent<Button>();
            button.interactable = false;
        }

        foreach (var rect in buttonsTransform)
        {
            yield return Timing.WaitForSeconds(.5f);
            LeanTween.move(rect, defPosition, timer).setEaseOutBack();
        }

        yield return Timing.WaitForSeconds(timer + 1);
        foreach (var rect in buttonsTransform)
        {
            var button = rect.gameObject.GetComponent<Button>();
            button.interactable = true;
        }

        MenuManager.Instance.isAnimating = false;
    }

    #region Button

    public void OnStart()
    {
        MenuManager.Instance.CarSelect();
        Close();
    }

    public void OnQuit()
    {
        Application.Quit();
    }

    #endregion
}
