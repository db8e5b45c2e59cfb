/*
 * Persistent singleton that keeps the player's money and a link to the car in the current scene.
 * Money is read from PlayerPrefs "money" (50 if absent), changed through AddMoney, which raises
 * coinUpdated, and written only by Save. On every GameManager start event GetCar finds the scene's
 * CarUserControl and skins the car with CarManager's material. On gameOver the car is stopped. The
 * exit helpers pick the taxi seat nearer a position, either as a point or as a cinematic choice.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class PlayerManager : MonoBehaviour
{
    public CarController m_Car;
    public CarUserControl userControl;

    public int currentMoney;

    public bool ableToMove = true;

    public delegate void CoinUpdated();
    public CoinUpdated coinUpdated;

    public Vector3 CurrentPosition { get
        {
            // Before a car has been found this returns the origin, so callers like ArrowObject
            // still get a value.
            if (!m_Car) return Vector3.zero;

            return m_Car.playerTransform.position;
        } 
    }

    public int CurrentMoney { get
        {
            return currentMoney;
        }
    }

    public static PlayerManager Instance;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
        // Loaded only by the first instance, since later copies return above.
        currentMoney = PlayerPrefs.GetInt("money", 50);
    }

    private void Start()
    {
        // Subscribed in Start because GameManager.Instance is only guaranteed after all Awake
        // calls.
        GameManager.Instance.gameOver += StopMovement;
        GameManager.Instance.start += GetCar;
    }

    private void OnDisable()
    {
        GameManager.Instance.gameOver -= StopMovement;
        GameManager.Instance.start -= GetCar;
    }

    private void GetCar()
    {
        userControl = FindObjectOfType<CarUserControl>();
        // With no CarUserControl in the scene, m_Car stays null and the material step is skipped.
        m_Car = userControl?.GetComponent<CarController>();
        if (m_Car)
        {
            m_Car.meshRenderer.sharedMaterial = CarManager.Instance.GetMaterial();
        }
    }

    public void AddMoney(int money, bool isSave = false)
    {
        // The amount is added as given, so a negative value lowers the balance; it reaches
        // PlayerPrefs only when isSave is true.
        currentMoney += money;
        coinUpdated?.Invoke();
        if (isSave) Save();
        
    }

    public bool IsEnough(int money)
    {
        return currentMoney >= money;
    }

    public void Save()
    {
        PlayerPrefs.SetInt("money", currentMoney);
    }

    /// <summary>
    /// Returns the seat nearer to position; on a tie seat 1 wins. Requires a car.
    /// </summary>
    public Vector3 GetNearestExit(Vector3 position)
    {
        float distanceSit1 = Vector3.Distance(position, m_Car.taxiSit1.position);
        float distanceSit2 = Vector3.Distance(position, m_Car.taxiSit2.position);

        if (distanceSit1 > distanceSit2)
        {
            //Sit 2
            return m_Car.taxiSit2.position;
        }
        else
        {
            //Sit 1
            return m_Car.taxiSit1.position;
        }
    }

    public CinematicType GetNearestExitScene(Vector3 position)
    {
        float distanceSit1 = Vector3.Distance(position, m_Car.taxiSit1.position);
        float distanceSit2 = Vector3.Distance(position, m_Car.taxiSit2.position);

        // Same nearest-seat rule as GetNearestExit, ties to seat 1; a Riding client gets the
        // matching get-out cinematic instead.
        if (distanceSit1 > distanceSit2)
        {
            //Sit 2
            if (ClientManager.Instance.clientStatus == ClientStatus.Riding) return CinematicType.RightGetOut;
            return CinematicType.Right;
        }
        else
        {
            //Sit 1
            if (ClientManager.Instance.clientStatus == ClientStatus.Riding) return CinematicType.LeftGetOut;
            return CinematicType.Left;
        }
    }
    
    public void StopMovement()
    {
        // User input is stopped before the car is braked, and ResumeMovement reverses this by
        // moving the car before giving control back.
        userControl.StopMovement();
        m_Car.Move(0, 0, 1, 1); //Full stop
        m_Car.Stop();
    }

    public void ResumeMovement()
    {
        m_Car.Move(0, -1, -1, 0);
        userControl.ResumeMovement();
    }
}
