/*
 * Shows the current and total client counts on two labels, refreshed whenever ClientManager raises
 * its newClient event.
 */
using TMPro;
using UnityEngine;

public class ClientCountPanel : MonoBehaviour
{
    public TextMeshProUGUI clientCountText;
    public TextMeshProUGUI clientMaxText;
    void Start()
    {
        ClientManager.Instance.newClient += ClientText;
    }

    private void ClientText(int cur,int total)
    {
        clientMaxText.text = $" / {total}";
        clientCountText.text = cur.ToString();
    }
}
