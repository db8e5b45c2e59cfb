/*
 * Hides itself on start and reappears when GameManager raises complete, unsubscribing on destroy;
 * its buttons pass next-stage and retry requests back to GameManager.
 */
using UnityEngine;

public class CompletePanel : MonoBehaviour
{
    void Start()
    {
        GameManager.Instance.complete += Open;
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        GameManager.Instance.complete -= Open;
    }

    void Open()
    {
        gameObject.SetActive(true);
    }

    #region Button

    public void OnNext()
    {
        GameManager.Instance.Next();
    }

    public void OnRetry()
    {
        GameManager.Instance.Restart();
    }

    #endregion
}
