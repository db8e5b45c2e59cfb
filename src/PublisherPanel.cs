/*
 * Shows a spinning publisher logo for a timed interval, then opens the start menu. When the game
 * is paused, Start goes straight to Close and the skip-menu path. Otherwise it subscribes Close to
 * the game's exit event and starts the spin. When the timer ends, a second coroutine hides the
 * panel and opens the start menu.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Publisher panel to show publisher company
/// </summary>
public class PublisherPanel : MonoBehaviour
{
    /// <summary>
    /// Publisher timer
    /// </summary>
    public float publisherTime = 10;
    /// <summary>
    /// Image with icon
    /// </summary>
    public Image loadingImage;
    /// <summary>
    /// Publisher icon
    /// </summary>
    public GameObject publisherObject;

    private void Start()
    {
        if(!GameManager.Instance.isPause)
        {
            GameManager.Instance.exit += Close;
            Timing.RunCoroutine(RotateAsync().CancelWith(gameObject));
        }
        else
        {
            this.Close();
        }
    }
    private void OnDisable()
    {
        // Close deactivates the panel and so triggers this, which removes the exit handler once
        // the panel hides.
        GameManager.Instance.exit -= Close;
    }
    private void Close()
    {
        this.gameObject.SetActive(false);
        MenuManager.Instance.OnSkipMenu();
    }
    private IEnumerator<float> RotateAsync()
    {
        if(GameManager.Instance.isTest)
        {
            publisherTime = 1;
        }
        // Each frame turns the image 5 degrees and subtracts the frame time. In test mode the
        // timer is first cut to 1 second.
        while (publisherTime > 0)
        {
            loadingImage.rectTransform.eulerAngles = new Vector3(0, 0, loadingImage.rectTransform.eulerAngles.z - 5);
            publisherTime -= Time.deltaTime;
            yield return 0;
        }
        Timing.RunCoroutine(SplashScreenAsync().CancelWith(gameObject));
    }
    private IEnumerator<float> SplashScreenAsync()
    {
        yield return 0;
        this.gameObject.SetActive(false);
        MenuManager.Instance.OnStartMenu();
    }
}
