// The engine's part: builds the menu scene (0) and the level scene (1) from the game's classes as
// their Unity scenes would, runs frames of 0.02 s and takes a player's commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Vehicles.Car;

public static class Program
{
    /// <summary>
    /// The invariant culture makes "0.5" parse, and makes Describe print a dot as the decimal mark,
    /// on any locale.
    /// </summary>
    private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    public static void Main()
    {
        Engine.scenes = new Action[] { BuildMenu, BuildLevel };
        SceneManager.LoadScene((int)Level.MainMenu);
        // LoadScene only recorded a pending load. This frame performs it, building and awakening
        // the menu, and then runs Start and Update, so the menu exists before the first command is
        // read.
        Engine.Frame();
        string line;
        // Commands are read until end of input, and each is echoed after "> ".
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            // Repeated spaces give no empty words; a blank line gives none at all and is reported
            // as an unknown command.
            Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
    }

    private static void Command(string[] words)
    {
        var command = words.Length > 0 ? words[0] : "";
        if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, Invariant, out var seconds))
        {
            // Runs round(seconds / 0.02) frames: "wait 1" runs 50 and "wait 0.5" runs 25, while
            // zero or a negative time runs none.
            for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Engine.Frame();
        }
        else if (command == "click" && words.Length == 2)
        {
            // Names repeat across panels (Back, Next, Retry), so only active objects count and the
            // first in creation order wins; FirstOrDefault(b => b) skips objects without a Button.
            var button = Engine.objects.Where(o => o.activeInHierarchy && o.name == words[1]).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b);
            // A press calls onClick at once, between frames.
            if (!button) Console.WriteLine("no active button " + words[1]);
            else if (!button.interactable) Console.WriteLine(words[1] + " can't be pressed");
            else button.onClick();
        }
        else if (command == "key" && words.Length == 2 && Enum.TryParse<KeyCode>(words[1], out var key))
        {
            // The key counts as down for exactly one frame: it is added, one frame runs, then it
            // is cleared, so GetKeyDown reports it once.
            Input.keysDown.Add(key);
            Engine.Frame();
            Input.keysDown.Clear();
        }
        else if (command == "drive" && words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, Invariant, out var steer)
                 && float.TryParse(words[2], NumberStyles.Float, Invariant, out var throttle))
        {
            // The axes persist until the next drive command and CarUserControl reads them every
            // frame; no frame runs here. "drive 0 1" goes straight ahead and "drive 0 0" stops.
            Input.axes["Horizontal"] = steer;
            Input.axes["Vertical"] = throttle;
        }
        else if (command == "show" && words.Length == 1)
        {
            foreach (var o in Engine.objects.Where(o => o.activeInHierarchy)) Console.WriteLine(Describe(o));
        }
        else
        {
            Console.WriteLine("unknown command: " + string.Join(" ", words));
        }
    }

    private static string Describe(GameObject o)
    {
        // The line is the name plus a part for each feature found, e.g. Message "Not enough money"
        // or Taxi at (0.0, 0.0, 0.0) yaw 0.0.
        var text = o.name;
        if (o.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI label) text += " \"" + label.text + "\"";
        if (o.GetComponent<Image>() is Image image) text += string.Format(Invariant, " fill {0:F1}", image.fillAmount);
        if (o.GetComponent<Button>() is Button button && !button.interactable) text += " locked";
        if (o.GetComponent<ParticleSystem>() is ParticleSystem particle)
        {
            var c = particle.colorOverLifetime.color;
            text += string.Format(Invariant, " colour {0:F1},{1:F1},{2:F1}", c.r, c.g, c.b);
        }
        if (o.GetComponent<MeshRenderer>() is MeshRenderer renderer) text += " material " + renderer.sharedMaterial?.name;
        if (!(o.transform is RectTransform))
            text += string.Format(Invariant, " at {0} yaw {1:F1}", o.transform.position, o.transform.eulerAngles.y);
        return text;
    }

    /// <summary>
    /// Builders run while Engine.loading is set, so neither SetActive nor AddComponent calls Awake
    /// here. The load awakens active objects afterwards, and inactive ones wake when they are first
    /// activated.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null, bool ui = false, bool active = true)
    {
        var o = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        o.transform.SetParent(parent);
        o.SetActive(active);
        return o;
    }

    private static T Add<T>(string name, Transform parent = null, bool ui = false, bool active = true) where T : Component, new()
    {
        return Make(name, parent, ui, active).AddComponent<T>();
    }

    private static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        var label = Add<TextMeshProUGUI>(name, parent, true);
        label.text = text;
        return label;
    }

    /// <summary>
    /// x and y become the anchored position; the returned RectTransform lets callers keep the
    /// button.
    /// </summary>
    private static RectTransform MakeButton(string name, Transform parent, Action onClick, float x = 0, float y = 0)
    {
        var button = Add<Button>(name, parent, true);
        button.onClick = onClick;
        var rect = (RectTransform)button.transform;
        rect.anchoredPosition = new Vector2(x, y);
        return rect;
    }

    private static void BuildMenu()
    {
        // After the builder returns, the load awakens objects in creation order, so these managers
        // run Awake before the panels created below.
        Add<GameManager>("GameManager");
        Add<PlayerManager>("PlayerManager");
        // CarManager is kept across scenes. When the menu is built again, this new copy finds
        // Instance already set and destroys itself, with its cars, in Awake.
        var cars = Add<CarManager>("CarManager");
        string[] colours = { "Yellow", "Green", "Black" };
        // Prices line up with the colours: Yellow 0, Green 30, Black 200. Car 0 also counts as
        // owned without a purchase.
        cars.prices = new[] { 0, 30, 200 };
        cars.materials = colours.Select(c => new Material { name = c }).ToArray();
        // Cars are built inactive as children of CarManager, so they persist with it; Open shows
        // only the selected one.
        cars.cars = colours.Select((c, i) => Make("Car" + (i + 1), cars.transform, false, false)).ToArray();
        for (int i = 0; i < colours.Length; i++)
        {
            cars.cars[i].AddComponent<CarObject>();
            cars.cars[i].AddComponent<MeshRenderer>().sharedMaterial = cars.materials[i];
            cars.cars[i].transform.eulerAngles = new Vector3(-90, 0, 0);
        }

        var menu = Add<MenuManager>("MenuManager");

        // Only the publisher and loading panels are built active; the menu, car, rate and level
        // panels start inactive.
        var publisher = Add<PublisherPanel>("PublisherPanel", null, true);
        publisher.loadingImage = Add<Image>("PublisherIcon", publisher.transform, true);
        publisher.publisherObject = publisher.loadingImage.gameObject;

        menu.menuPanel = Add<MenuPanel>("MenuPanel", null, true, false);
        menu.menuPanel.buttonsTransform = new[]
        {
            MakeButton("Start", menu.menuPanel.transform, menu.menuPanel.OnStart),
            MakeButton("Quit", menu.menuPanel.transform, menu.menuPanel.OnQuit),
        };

        var car = menu.carPanel = Add<CarPanel>("CarPanel", null, true, false);
        car.prevRect = MakeButton("Previous", car.transform, car.OnPrevious);
        car.nextRect = MakeButton("Next", car.transform, car.OnNext);
        car.okayRect = MakeButton("Accept", car.transform, car.OnAccept);
        MakeButton("Back", car.transform, car.OnBack);
        car.buyButton = MakeButton("Buy", car.transform, car.OnBuy).gameObject;
        car.priceText = Text("Price", car.buyButton.transform);
        // Price is built under the Buy button before the button is hidden, so hiding Buy hides its
        // price too.
        car.buyButton.SetActive(false);
        car.coinText = Text("Coins", car.transform);
        car.popupNoMoney = Make("PopupNoMoney", car.transform, true, false);
        Text("Message", car.popupNoMoney.transform, "Not enough money");
        MakeButton("ClosePopup", car.popupNoMoney.transform, car.ClosePopup);

        var rate = menu.ratePanel = Add<RatePanel>("RatePanel", null, true, false);
        MakeButton("Rate", rate.transform, rate.OnRate);
        MakeButton("Close", rate.transform, rate.OnClose);

        var levels = menu.levelPanel = Add<LevelPanel>("LevelPanel", null, true, false);
        // Each lambda captures its own i from Select, so Level1 to Level6 pass 0 to 5, and x =
        // -250 + 100 i places them at -250, -150, and so on up to 250.
        levels.buttons = Enumerable.Range(0, 6)
            .Select(i => MakeButton("Level" + (i + 1), levels.transform, () => levels.OnStage(i), -250 + 100 * i).GetComponent<Button>()).ToArray();
        levels.rectTransform = levels.buttons.Select(b => (RectTransform)b.transform).ToArray();
        MakeButton("Back", levels.transform, levels.OnBack);

        Loading();
    }

    private static void Loading()
    {
        var loading = Add<LoadingPanel>("LoadingPanel", null, true);
        loading.image = Add<Image>("LoadingBar", loading.transform, true);
    }

    /// <summary>
    /// A straight road along z. Stage s (0 to 5) has 2 + s % 2 clients; client c stands at
    /// x = -2 (c even) or 2 (c odd), z = 20 + 10 s + 40 c, and rides 20 further along to the other side.
    /// </summary>
    private static void BuildLevel()
    {
        // The taxi starts at the origin with yaw 0, and yaw 0 is the direction the car moves along
        // +z, the road's direction.
        var taxi = Make("Taxi");
        // The control goes first: it gives the car this frame's input before the car moves.
        taxi.AddComponent<CarUserControl>();
        var car = taxi.AddComponent<CarController>();
        car.playerTransform = taxi.transform;
        car.meshRenderer = taxi.AddComponent<MeshRenderer>();
        // Seat positions add the taxi's position but not its yaw, so in world x the seats stay 1
        // to the left and 1 to the right of the taxi whichever way it faces.
        car.taxiSit1 = Make("Seat1", taxi.transform).transform;
        car.taxiSit1.localPosition = new Vector3(-1, 0, 0);
        car.taxiSit2 = Make("Seat2", taxi.transform).transform;
        car.taxiSit2.localPosition = new Vector3(1, 0, 0);

        Add<TimeManager>("TimeManager");
        Add<CinematicManager>("CinematicManager");
        var indicator = Add<IndicatorObject>("Indicator", null, false, false);
        indicator.particle = indicator.gameObject.AddComponent<ParticleSystem>();
        var clients = Add<ClientManager>("ClientManager");
        clients.indicator = indicator;
        clients.levels = Enumerable.Range(0, 6).Select(s => new LevelScriptable
        {
            clientColliders = Enumerable.Range(0, 2 + s % 2).Select(c =>
            {
                // Stage index 1 has three clients: (-2,0,30) to (2,0,50), (2,0,70) to (-2,0,90),
                // and (-2,0,110) to (2,0,130).
                var side = c % 2 == 0 ? -2 : 2;
                var client = Add<ClientBehaviour>($"Client{s + 1}.{c + 1}", null, false, false);
                client.transform.position = new Vector3(side, 0, 20 + 10 * s + 40 * c);
                client.destination = Make($"Destination{s + 1}.{c + 1}", null, false, false).transform;
                client.destination.position = new Vector3(-side, 0, 40 + 10 * s + 40 * c);
                // Fares rise by client: 10, 15, 20, so a two-client stage pays 25 and a
                // three-client stage pays 45.
                client.fare = 10 + 5 * c;
                return client;
            }).ToArray(),
        }).ToArray();

        Add<ArrowObject>("ArrowObject").arrowTransform = Make("Arrow").transform;
        var coins = Add<CoinObject>("CoinBurst");
        coins.coins = Enumerable.Range(1, 3).Select(i => Make("Coin" + i, coins.transform)).ToArray();
        coins.defPosition = new Vector3(0, 2, 0);
        coins.goPosition = new Vector3(0, 1, 0);

        // Starts at x = 5, beside the clients' x of ±2; its two waypoints, at z 20 and z 10, are
        // inactive objects with no components, used for their positions.
        var walker = Add<NonPlayableAction>("Pedestrian");
        walker.transform.position = new Vector3(5, 0, 10);
        walker.waypoints = new[] { new Vector3(5, 0, 20), new Vector3(5, 0, 10) }.Select(p =>
        {
            var waypoint = Make("Waypoint", null, false, false).transform;
            waypoint.position = p;
            return waypoint;
        }).ToArray();

        var cameras = Add<CameraPanel>("CameraPanel", null, true);
        cameras.autoCam = Add<AutoCam>("CameraRig");
        cameras.autoCam.mainCamera = Add<Camera>("MainCamera", cameras.autoCam.transform);
        cameras.positions = new[]
        {
            new CameraPosition { position = new Vector3(0, 3, -6), angle = new Vector3(15, 0, 0) },
            new CameraPosition { position = new Vector3(0, 12, -2), angle = new Vector3(70, 0, 0) },
            new CameraPosition { position = new Vector3(0, 1.5f, 0.5f), angle = Vector3.zero },
        };
        // The camera starts at view 0, so it matches positions[0] before any OnCamera press.
        cameras.autoCam.mainCamera.transform.localPosition = cameras.positions[0].position;
        cameras.autoCam.mainCamera.transform.localEulerAngles = cameras.positions[0].angle;
        MakeButton("Camera", cameras.transform, cameras.OnCamera);
        MakeButton("Pause", cameras.transform, cameras.OnPause);
        MakeButton("Resume", cameras.transform, () => GameManager.Instance.Resume());

        var money = Add<CoinsPanel>("CoinsPanel", null, true);
        money.coinText = Text("Money", money.transform);
        var count = Add<ClientCountPanel>("ClientCountPanel", null, true);
        count.clientCountText = Text("ClientCount", count.transform);
        count.clientMaxText = Text("ClientMax", count.transform);

        var gameOver = Add<GameOverPanel>("GameOverPanel", null, true);
        MakeButton("Retry", gameOver.transform, gameOver.OnRetry);
        MakeButton("Exit", gameOver.transform, gameOver.OnExit);
        var complete = Add<CompletePanel>("CompletePanel", null, true);
        MakeButton("Next", complete.transform, complete.OnNext);
        MakeButton("Retry", complete.transform, complete.OnRetry);
        // The menu's loading panel was not kept across the load, so the level builds its own.
        Loading();
    }
}
