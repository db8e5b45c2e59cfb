/*
 * Shows the player's money as "$ " plus the amount, set at start and refreshed on every
 * coinUpdated event.
 */
using TMPro;
using UnityEngine;

public class CoinsPanel : MonoBehaviour
{
    public TextMeshProUGUI coinText;

    private void Start()
    {
        PlayerManager.Instance.coinUpdated += CoinUpdate;
        CoinUpdate();
    }

    private void CoinUpdate()
    {
        coinText.text = "$ " + PlayerManager.Instance.CurrentMoney;
    }
}
