/*
 * Hidden on start, this panel opens when GameManager raises gameOver, asking AdManager for an
 * interstitial before showing; its buttons send retry or exit back to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour
{
    void Start()
    {
        GameManager.Instance.gameOver += Open;
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        GameManager.Instance.gameOver -= Open;
    }


    public void Open()
    {
        AdManager.Instance.OnInterstitialShow();
        gameObject.SetActive(true);
    }

    #region Button

    public void OnRetry()
    {
        GameManager.Instance.Restart();
    }

    public void OnExit()
    {
        GameManager.Instance.Exit();
    }

    #endregion
}
