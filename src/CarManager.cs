/*
 * Keeps the showroom cars and the player's choice in PlayerPrefs: "car" holds the selected index,
 * and "car" plus an index holds 1 once that car is bought, with car 0 counting as owned. Open
 * shows the selected car. Stepping shows the next car either way but saves it as selected only
 * when it is owned. BuyCar charges PlayerManager, marks and selects the car and raises buyCar.
 */
using UnityEngine;

/// <summary>
/// Showroom cars, kept across scenes so the level's taxi can wear the selected car's material.
/// </summary>
public class CarManager : MonoBehaviour
{
    public GameObject[] cars;
    public Material[] materials;
    public int[] prices;

    public delegate void BuyCarAction();
    public BuyCarAction buyCar;

    public static CarManager Instance;

    private int index;

    private void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private int GetSelected()
    {
        return PlayerPrefs.GetInt("car", 0);
    }

    private bool IsOwned(int i)
    {
        return i == 0 || PlayerPrefs.GetInt("car" + i, 0) == 1;
    }

    public void Open()
    {
        index = GetSelected();
        ShowCar();
    }

    public void Close()
    {
        foreach (var car in cars) car.SetActive(false);
    }

    public bool NextCar()
    {
        return StepCar(1);
    }

    public bool PreviousCar()
    {
        // Adding Length - 1 steps back by one modulo the count: with 3 cars, index 0 goes to (0 +
        // 2) % 3 = 2.
        return StepCar(cars.Length - 1);
    }

    private bool StepCar(int step)
    {
        index = (index + step) % cars.Length;
        ShowCar();
        if (!IsOwned(index)) return false;
        PlayerPrefs.SetInt("car", index);
        return true;
    }

    private void ShowCar()
    {
        for (int i = 0; i < cars.Length; i++) cars[i].SetActive(i == index);
    }

    public int GetPrice()
    {
        return prices[index];
    }

    public bool BuyCar()
    {
        if (!PlayerManager.Instance.IsEnough(GetPrice()))
        {
            MenuManager.Instance.carPanel.popupNoMoney.SetActive(true);
            MenuManager.Instance.popup = true;
            return false;
        }

        PlayerManager.Instance.AddMoney(-GetPrice(), true);
        PlayerPrefs.SetInt("car" + index, 1);
        PlayerPrefs.SetInt("car", index);
        buyCar?.Invoke();
        return true;
    }

    public Material GetMaterial()
    {
        return materials[GetSelected()];
    }
}
