/*
 * Animates the level-select buttons in: Open requests an interstitial and starts a MEC coroutine
 * that hides the buttons, sizes them and parks them off to the right, slides them in one by one,
 * then unlocks stages up to GameManager's max stage. MenuManager.isAnimating stays true
 * throughout, so BackAction is ignored until the sequence ends.
 */
using System.Collections;
using System.Collections.Generic;
using MEC;
using UnityEngine;
using UnityEngine.UI;

public class LevelPanel : MonoBehaviour
{
    /// <summary>
    /// Seconds each button's slide takes and the pause before the next one starts; test mode drops
    /// it to 0.1.
    /// </summary>
    private float timer = 0.65f;
    public Button[] buttons;
    public RectTransform[] rectTransform;

    public void Open()
    {
        gameObject.SetActive(true);
        AdManager.Instance.OnInterstitialShow();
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
            timer = 0.1f;
        }

        MenuManager.Instance.isAnimating = true;
        List<float> pos = new List<float>();
        foreach (var button in buttons)
        {
            button.gameObject.SetActive(false);
        }

        yield return Timing.WaitForSeconds(.5f);
        for (int i = 0; i < buttons.Length; i++)
        {
            var b = buttons[i].transform as RectTransform;
            b.sizeDelta = rectTransform[i].sizeDelta;
            buttons[i].interactable = false;
            // Size and target x come from rectTransform by index, so that array must be at least
            // as long as buttons.
            pos.Add(rectTransform[i].anchoredPosition.x);
            b.anchoredPosition = new Vector2(1000, b.anchoredPosition.y);
        }

        yield return Timing.WaitForSeconds(.5f);
        for (int i = 0; i < buttons.Length; i++)
        {
            var rect = buttons[i].transform as RectTransform;
            buttons[i].interactable = false;
            rect.gameObject.SetActive(true);
            rect.LeanMoveX(pos[i], timer);
            yield return Timing.WaitForSeconds(timer);
        }

        yield return Timing.WaitForSeconds(timer + 1);
        var maxStage = GameManager.Instance.GetMaxStage();
        for (int i = 0; i < buttons.Length; i++)
        {
            // Stages up to maxStage inclusive unlock; with maxStage 2, buttons 0, 1 and 2 become
            // interactable.
            buttons[i].interactable = i <= maxStage;
        }

        MenuManager.Instance.isAnimating = false;
    }

    #region Button

    public void OnBack()
    {
        MenuManager.Instance.BackAction();
    }

    public void OnStage(int level)
    {
        GameManager.Instance.SelectStage(level);
    }

    #endregion
}
