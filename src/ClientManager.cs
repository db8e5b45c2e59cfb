/*
 * Runs a stage's clients one after another as a small state machine held in clientStatus and
 * clientDestination. GameManager's start event picks levels[stage] and shows client 0 as Waiting,
 * with the indicator on its spot. Update waits until the taxi is near that point and fully
 * stopped, then has CinematicManager play a scene. The scene's end callback either boards the
 * client, moving the target to its destination, or delivers it and moves on to the next client.
 * After the last delivery the status becomes Finish and GameManager.Complete is called.
 */
using UnityEngine;

/// <summary>
/// Serves the stage's clients in order: each waits at its spot, boards once the taxi stands within
/// 3 units, rides to its destination and pays its fare there.
/// </summary>
public class ClientManager : MonoBehaviour
{
    public LevelScriptable[] levels;
    public IndicatorObject indicator;

    public ClientStatus clientStatus;
    public Vector3 clientDestination;

    public delegate void NewClient(int cur, int total);
    public NewClient newClient;

    public static ClientManager Instance;

    private LevelScriptable level;
    private int index;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // Subscribing in Start and removing the handler in OnDestroy ties it to this object's
        // life.
        GameManager.Instance.start += StartClients;
    }

    private void OnDestroy()
    {
        GameManager.Instance.start -= StartClients;
    }

    private void StartClients()
    {
        level = levels[GameManager.Instance.stage];
        index = 0;
        newClient?.Invoke(index, level.Count);
        WaitClient();
    }

    private void WaitClient()
    {
        var client = level.GetClient(index);
        clientStatus = ClientStatus.Waiting;
        client.gameObject.SetActive(true);
        clientDestination = client.transform.position;
        indicator.transform.position = clientDestination;
        indicator.Open();
    }

    private void Update()
    {
        if (!level || clientStatus == ClientStatus.Finish) return;
        // isShowing keeps Update from starting another scene on every frame while one is playing.
        if (GameManager.Instance.isGameOver || GameManager.Instance.isPause || CinematicManager.Instance.isShowing) return;
        if (Vector3.Distance(PlayerManager.Instance.CurrentPosition, clientDestination) > 3) return;

        if (PlayerManager.Instance.m_Car.CurrentSpeed > 0)
        {
            indicator.Moving();
            return;
        }

        indicator.Resting();
        var client = level.GetClient(index);
        if (clientStatus == ClientStatus.Waiting)
        {
            CinematicManager.Instance.Show(client.transform, () => Board(client));
            return;
        }

        CinematicManager.Instance.Show(client.transform, () => Deliver(client));
    }

    private void Board(ClientBehaviour client)
    {
        clientStatus = ClientStatus.Riding;
        clientDestination = client.destination.position;
        indicator.transform.position = clientDestination;
    }

    private void Deliver(ClientBehaviour client)
    {
        PlayerManager.Instance.AddMoney(client.fare);
        TimeManager.Instance.AddTime();
        index++;
        // Progress counts delivered clients: after the first of three it reports (1, 3), and after
        // the last it reports (3, 3).
        newClient?.Invoke(index, level.Count);
        if (index < level.Count)
        {
            WaitClient();
            return;
        }

        clientStatus = ClientStatus.Finish;
        indicator.Close();
        GameManager.Instance.Complete();
    }
}
