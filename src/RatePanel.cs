using UnityEngine;

/// <summary>
/// Rate application panel
/// </summary>
public class RatePanel : MonoBehaviour
{
    /// <summary>
    /// Action to continue game
    /// </summary>
    private System.Action action;
    /// <summary>
    /// Open panel to rate
    /// </summary>
    public void Open(System.Action action)
    {
        // Once the player has answered, Open returns without showing the panel or running the
        // action, so the caller must continue on its own.
        if(GameManager.Instance.hasAlreadyRate)
        {
            return;
        }
        this.gameObject.SetActive(true);
        this.action = action;
    }
    /// <summary>
    /// On yes
    /// </summary>
    public void OnRate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        GameManager.Instance.hasAlreadyRate = true;
        this.gameObject.SetActive(false);
        if(action != null)
        {
            // The continue action runs 0.2 seconds after the store page opens, while the No path
            // runs it at once.
            LeanTween.delayedCall(0.2f, action.Invoke);
        }
        Debug.Log("YES WAS CLICKED!");
    }
    /// <summary>
    /// On no
    /// </summary>
    public void OnClose()
    {
        GameManager.Instance.hasAlreadyRate = true;
        GameManager.Instance.Complete();
        this.gameObject.SetActive(false);
        action?.Invoke();
        Debug.Log("NO WAS CLICKED!");
    }
}
