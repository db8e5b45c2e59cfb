/*
 * Plays a short coin burst on the player's car whenever PlayerManager raises coinUpdated. Animate
 * reparents this object to the car, then CoinAnimate starts the coins one after another, each
 * flying to goPosition while spinning and hiding on arrival. Each next coin is started by a
 * delayed call rather than a loop. After the last coin the sequence runs once more, and a separate
 * timed call hides the whole object. Setting test in the inspector fires one burst from Update.
 */
using UnityEngine;

public class CoinObject : MonoBehaviour
{
    public GameObject[] coins;
    public bool test;

    public float timer = 0.2f;
    public float differenceTimer = 0.2f;

    public Vector3 defPosition;
    public Vector3 goPosition;

    /// <summary>
    /// Number of extra passes; with 1 the coin sequence plays twice per burst.
    /// </summary>
    private readonly int maxLoopCount = 1;
    private int loopCount;

    private void Start()
    {
        PlayerManager.Instance.coinUpdated += Animate;
        // Hidden until the first coin update; the subscription above still fires because Start has
        // already run.
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        PlayerManager.Instance.coinUpdated -= Animate;
    }

    private void Update()
    {
        if (test)
        {
            test = false;
            Animate();
        }
    }

    private void Animate()
    {
        gameObject.SetActive(true);
        CoinAnimate(0);
        // Resetting after the first call is enough because loopCount is only read when a later
        // delayed call reaches the end of the array.
        loopCount = 0;
        
        transform.SetParent(PlayerManager.Instance.m_Car.playerTransform);
        transform.localPosition = defPosition;
        transform.localEulerAngles = Vector3.zero;

        // Hides after both passes: timer × coins × (maxLoopCount + 1), e.g. 0.2 × 5 × 2 = 2 s with
        // five coins.
        LeanTween.delayedCall((timer * coins.Length) * (maxLoopCount + 1), () =>
        {
            gameObject.SetActive(false);
        });
    }
    
  
    private void CoinAnimate(int index)
    {
        // With 5 coins, index 5 on the first pass finds loopCount 0, so it becomes 1 and restarts
        // at coin 0; the next time index reaches 5 it returns.
        if (index == coins.Length)
        {
            if (loopCount == maxLoopCount) return;
            
            loopCount++;
            index = 0;
        }


        coins[index].SetActive(true);
        coins[index].transform.localPosition = Vector3.zero;
        coins[index].transform.eulerAngles = Vector3.zero;
        LeanTween.rotateAroundLocal(coins[index], Vector3.up, 360, 1).setLoopCount(2);

        // The lambda captures this call's index, so each coin hides itself when its own move
        // finishes.
        LeanTween.moveLocal(coins[index], goPosition, timer).setOnComplete(() =>
        {
            coins[index].SetActive(false);
        });

        // The next coin starts after differenceTimer whatever the current coin is doing, so coins
        // overlap whenever differenceTimer is shorter than timer.
        LeanTween.delayedCall(differenceTimer, () =>
        {
            CoinAnimate(index + 1);
        });

        

        
    }
}
