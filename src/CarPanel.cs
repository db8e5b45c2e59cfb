/*
 * Drives the car selection screen, while CarManager does the browsing and buying. Opening the
 * panel shows the money, starts the button slide-in and opens CarManager. When NextCar or
 * PreviousCar returns false, the buy button and price appear; a successful purchase or a switch to
 * a car where they return true hides them again. CloseBuy is also subscribed to CarManager's
 * buyCar event from Start to OnDestroy, so the buy button closes whatever triggered the purchase.
 */
using MEC;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class CarPanel : MonoBehaviour
{
    public GameObject buyButton;
    public GameObject popupNoMoney;

    public TextMeshProUGUI priceText;
    public TextMeshProUGUI coinText;

    public RectTransform prevRect, nextRect, okayRect;

    /// <summary>
    /// Slide-in duration in seconds; test mode overwrites it with 1 s on the first open and it
    /// stays at that value afterwards.
    /// </summary>
    private float timer = 2.3f;

    private void Start()
    {
        CarManager.Instance.buyCar += CloseBuy;
    }

    private void OnDestroy()
    {
        CarManager.Instance.buyCar -= CloseBuy;
    }

    public void OpenBuy()
    {
        buyButton.SetActive(true);
        priceText.text = CarManager.Instance.GetPrice().ToString();
    }

    public void CloseBuy()
    {
        buyButton.SetActive(false);
        ClosePopup();
    }

    public void Open()
    {
        gameObject.SetActive(true);
        coinText.text = "$ " + PlayerManager.Instance.CurrentMoney;
        // The slide-in coroutine starts before CarManager.Open runs, so both happen in the same
        // call while the panel is already active.
        Timing.RunCoroutine(TransitionAsync());
        CarManager.Instance.Open();
    }

    public void Close()
    {
        gameObject.SetActive(false);
        CarManager.Instance.Close();
    }

    public void ClosePopup()
    {
        popupNoMoney.SetActive(false);
    }

    IEnumerator<float> TransitionAsync()
    {
        if (GameManager.Instance.isTest) timer = 1f;
        MenuManager.Instance.isAnimating = true;

        // Each button is moved to a start offset and disabled, then tweens to its resting place
        // and is re-enabled only in its own completion callback, so none can be pressed mid-slide.
        prevRect.anchoredPosition = new Vector2(-95f, prevRect.anchoredPosition.y);
        prevRect.gameObject.GetComponent<UnityEngine.UI.Button>().interactable = false;
        prevRect.LeanMoveX(80f, timer).setOnComplete(() =>
        {
            prevRect.gameObject.GetComponent<UnityEngine.UI.Button>().interactable = true;
        });

        nextRect.anchoredPosition = new Vector2(95f, prevRect.anchoredPosition.y);
        nextRect.gameObject.GetComponent<UnityEngine.UI.Button>().interactable = false;
        nextRect.LeanMoveX(-80f, timer).setOnComplete(() =>
        {
            nextRect.gameObject.GetComponent<UnityEngine.UI.Button>().interactable = true;
        });

        okayRect.anchoredPosition = new Vector2(okayRect.anchoredPosition.x, -70f);
        okayRect.gameObject.GetComponent<UnityEngine.UI.Button>().interactable = false;
        okayRect.LeanMoveY(105f, timer).setOnComplete(() =>
        {
            okayRect.gameObject.GetComponent<UnityEngine.UI.Button>().interactable = true;
        });

        // MenuManager.isAnimating stays true for the full timer, matching the tweens' length, then
        // clears.
        yield return Timing.WaitForSeconds(timer);
        MenuManager.Instance.isAnimating = false;
    }

    public void OnBack()
    {
        MenuManager.Instance.BackAction();
    }

    /// <summary>
    /// Clears the popup first; if BuyCar succeeds the coin text is refreshed and the buy button
    /// hidden, otherwise a rewarded ad is requested instead.
    /// </summary>
    public void OnBuy()
    {
        ClosePopup();
        if (CarManager.Instance.BuyCar())
        {
            coinText.text = "$ " + PlayerManager.Instance.CurrentMoney;
            CloseBuy();
            return;
        }

        AdManager.Instance.OnRewardShow();
    }

    public void OnNext()
    {
        if (CarManager.Instance.NextCar())
        {
            CloseBuy();
            return;
        }

        OpenBuy();
    }

    public void OnPrevious()
    {
        if (CarManager.Instance.PreviousCar())
        {
            CloseBuy();
            return;
        }

        OpenBuy();
    }

    public void OnAccept()
    {
        // Accept is ignored while the buy button is showing, so the player can only confirm a car
        // for which Next/Previous reported true.
        if (buyButton.activeInHierarchy) return;
        MenuManager.Instance.RatePanel();
    }
}
