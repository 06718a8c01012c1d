// The start: does the engine's part of loading the scenes by building them in code, then reads
// typed commands and shows the screen as text.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Setup();
        SceneManager.LoadScene("Menu");
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ');
            string rest = string.Join(" ", words.Skip(1));
            switch (words[0])
            {
                case "click":
                    Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == rest);
                    if (!Clickable(button))
                        Console.WriteLine("not clickable: " + rest);
                    else
                        button.onClick.Invoke();
                    break;
                case "type":
                    Find<InputField>(words[1]).text = string.Join(" ", words.Skip(2));
                    break;
                case "slide":
                    Slider slider = Find<Slider>(words[1]);
                    slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                    slider.onValueChanged.Invoke(slider.value);
                    break;
                case "mouse":
                    Engine.PressMouse(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                case "key":
                    Engine.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), rest));
                    break;
                case "wait":
                    for (int i = 1; i < int.Parse(rest); i++)
                        Engine.Frame();
                    break;
                case "show":
                    Console.WriteLine("scene: {0}  network: {1}  volume: {2}", SceneManager.GetActiveScene().name,
                        NetworkServer.active ? "host" : NetworkClient.active ? "client" : "offline", AudioListener.volume.ToString(CultureInfo.InvariantCulture));
                    foreach (GameObject root in Engine.Roots)
                        Show(root.transform, "");
                    break;
            }
            Engine.Frame();
        }
    }

    static T Find<T>(string name) where T : Component
    {
        return Object.FindObjectsOfType<T>().First(c => c.name == name);
    }

    static void Show(Transform t, string indent)
    {
        if (!t.gameObject.activeSelf)
            return;
        string line = indent + t.name;
        if (t.GetComponent<Text>() != null)
            line += " \"" + t.GetComponent<Text>().text + "\"";
        if (t.GetComponent<InputField>() != null)
            line += " \"" + t.GetComponent<InputField>().text + "\"";
        if (t.GetComponent<Button>() != null)
            line += t.GetComponent<Button>().enabled && t.GetComponent<Button>().interactable ? " [button]" : " [button off]";
        if (t.GetComponent<Canvas>() != null && !t.GetComponent<Canvas>().enabled)
            line += " [canvas off]";
        if (t.GetComponent<Renderer>() != null)
            line += " " + t.GetComponent<Renderer>().sharedMaterial.color;
        if (t.GetComponent<Collider>() != null)
            line += " at " + t.position;
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
            Show(t.GetChild(i), indent + "  ");
    }

    static bool Clickable(Button button)
    {
        if (button == null || !button.enabled || !button.interactable)
            return false;
        for (Transform t = button.transform; t != null; t = t.parent)
            if (t.GetComponent<Canvas>() != null && !t.GetComponent<Canvas>().enabled)
                return false;
        return true;
    }

    static GameObject Go(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>Sets a serialized field by name, private ones too, as the engine's scene loading does.</summary>
    static void Set(object target, string field, object value)
    {
        Type type = target.GetType();
        while (type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null)
            type = type.BaseType;
        type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static Button Clicks(GameObject go, UnityAction onClick)
    {
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static Button Button(string name, GameObject parent, UnityAction onClick)
    {
        return Clicks(Go(name, parent), onClick);
    }

    static void Box(GameObject go, float x, float y, float z, bool trigger)
    {
        BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
    }

    static Spell Spell(string name, SpellType type, int amount, int range, Stats cost)
    {
        Spell spell = ScriptableObject.CreateInstance<Spell>();
        spell.Name = name;
        spell.Range = range;
        spell.Cost = cost;
        spell.Effect = new SpellEffect { type = type, damageAmount = type == SpellType.Damage ? amount : 0, healAmount = type == SpellType.Heal ? amount : 0 };
        return spell;
    }

    static void Entity(Entity entity, int actionPoints, int movementPoints, int health, params Spell[] spells)
    {
        entity.stats = new Stats { ActionPoints = actionPoints, MaxActionPoints = actionPoints, MovementPoints = movementPoints, MaxMovementPoints = movementPoints, Health = health, MaxHealth = health };
        entity.Spells = spells;
    }

    static QuestStep Step(StepType type, int amount, string description, string dialog)
    {
        return new QuestStep { Type = type, Amount = amount, Description = description, Dialog = dialog };
    }

    static void BuildEscMenu()
    {
        GameObject esc = Go("EscMenu", null);
        EscMenu menu = esc.AddComponent<EscMenu>();
        esc.AddComponent<Exit>();
        GameObject panel = Go("Panel", esc);
        panel.SetActive(false);
        Set(menu, "ExitButton", Go("Exit", panel).AddComponent<Button>());
    }

    /// <summary>Makes the prefabs and assets, under an inactive root kept across scenes, and registers the scenes.</summary>
    public static void Setup()
    {
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        Object.DontDestroyOnLoad(prefabs);

        GameObject mapPlayer = Go("MapPlayer", prefabs);
        mapPlayer.AddComponent<MapPlayer>();
        mapPlayer.AddComponent<BoxCollider>();
        GameObject player = Go("Player", prefabs);
        player.tag = "Player";
        Entity(player.AddComponent<Player>(), 6, 3, 30,
            Spell("Walk", SpellType.Movement, 0, 3, new Stats { MovementPoints = 3 }),
            Spell("Strike", SpellType.Damage, 6, 1, new Stats { ActionPoints = 3 }),
            Spell("Heal", SpellType.Heal, 5, 0, new Stats { ActionPoints = 2 }));
        GameObject enemy = Go("Enemy", prefabs);
        Entity(enemy.AddComponent<AI>(), 4, 0, 10,
            Spell("Crawl", SpellType.Movement, 0, 2, new Stats { ActionPoints = 2 }),
            Spell("Bite", SpellType.Damage, 3, 1, new Stats { ActionPoints = 3 }));

        GameObject stepLine = Go("StepLine", prefabs);
        stepLine.AddComponent<RectTransform>();
        stepLine.AddComponent<Text>();
        GameObject questLine = Go("QuestLine", prefabs);
        questLine.AddComponent<RectTransform>();
        Set(questLine.AddComponent<QuestUI>(), "stepPrefab", stepLine);
        Go("Title", questLine).AddComponent<Text>();
        GameObject scoreRow = Go("ScoreRow", prefabs);
        scoreRow.AddComponent<RectTransform>();
        foreach (string column in new[] { "player", "lvl", "xp" })
            Go(column, scoreRow).AddComponent<Text>();

        Material empty = new Material { name = "Empty", color = new Color(0.5f, 0.5f, 0.5f) };
        Quest tutorial = ScriptableObject.CreateInstance<Quest>();
        tutorial.Title = "Tutorial";
        tutorial.Description = "Learn to walk and fight.";
        tutorial.Steps = new[]
        {
            Step(StepType.MoveInMap, 0, "Walk on the map", "Welcome! Press the ground to walk there."),
            Step(StepType.MoveInZone, 0, "Enter the zone", "Monsters lurk in the zone to the north east."),
            Step(StepType.KillMonster, 2, "Kill two monsters", "Pick a spell, then press a cell to cast it.")
        };
        tutorial.EndDialog = "Well done, the tutorial is over.";

        Engine.Scenes["Menu"] = delegate
        {
            BattleNetworkManager network = Go("NetworkManager", null).AddComponent<BattleNetworkManager>();
            network.playerPrefab = mapPlayer;
            Set(network, "playerBattlePrefab", player);
            network.onlineScene = "TutoMap";
            network.offlineScene = "Menu";
            PlayerDataManager data = Go("PlayerData", null).AddComponent<PlayerDataManager>();
            GameObject dialogCanvas = Go("DialogCanvas", null);
            DialogBox dialog = Go("DialogBox", dialogCanvas).AddComponent<DialogBox>();
            Clicks(dialog.gameObject, dialog.NextText);
            Go("Text", dialog.gameObject).AddComponent<Text>();
            Button("Close", dialogCanvas, dialog.Hide);
            Set(data, "DialogBox", dialog.transform);
            GameObject questCanvas = Go("QuestCanvas", null);
            Set(questCanvas.AddComponent<QuestCanvas>(), "questPrefab", questLine);
            Go("Panel", questCanvas);

            GameObject menu = Go("Menu", null);
            menu.AddComponent<Canvas>();
            menuScript script = menu.AddComponent<menuScript>();
            script.startText = Button("Host", menu, script.StartLevel);
            script.joinText = Button("Join", menu, script.JoinGame);
            script.optionsText = Button("Options", menu, script.OptionsPress);
            script.exitText = Button("Quit", menu, script.ExitPress);
            GameObject quit = Go("QuitMenu", menu);
            script.quitMenu = quit.AddComponent<Canvas>();
            Button("Yes", quit, script.ExitGame);
            Button("No", quit, script.NoPress);
            GameObject options = Go("OptionsMenu", menu);
            script.optionsMenu = options.AddComponent<Canvas>();
            Go("Volume", options).AddComponent<Slider>().onValueChanged.AddListener(script.AudioSlider);
            Button("Back", options, script.NoPress);

            GameObject nickname = Go("Nickname", null);
            Nickname prompt = nickname.AddComponent<Nickname>();
            Go("Name", nickname).AddComponent<InputField>();
            Button("Ok", nickname, prompt.SubmitNickname);
        };

        Engine.Scenes["TutoMap"] = delegate
        {
            Go("Main Camera", null, 0, 10, 0).AddComponent<Camera>();
            GameObject map = Go("WorldMap", null);
            map.AddComponent<WorldMap>();
            Box(map, 20, 0.1f, 20, false);
            Go("Start", null, 0, 0.5f, 0).AddComponent<NetworkStartPosition>();
            GameObject zone = Go("Zone", null, 6, 0.5f, 6);
            Set(zone.AddComponent<MapZone>(), "SceneName", "Battle");
            Box(zone, 2, 2, 2, true);
            Set(Go("TutoMap", null).AddComponent<TutoMap>(), "quest", tutorial);
            BuildEscMenu();
        };

        Engine.Scenes["Battle"] = delegate
        {
            Go("Main Camera", null, 0, 10, 0).AddComponent<Camera>();
            GameObject grid = Go("Grid", null);
            grid.AddComponent<Grid>().size = new Coord2(6, 6);
            for (int x = 0; x < 6; x++)
                for (int y = 0; y < 6; y++)
                {
                    GameObject cell = Go("Cell " + x + "," + y, grid);
                    Cell cellComp = cell.AddComponent<Cell>();
                    Set(cellComp, "emptyMaterial", empty);
                    cell.AddComponent<Renderer>().material = empty;
                    Box(cell, 1, 0.1f, 1, false);
                    cellComp.Position = new Coord2(x, y);
                    if (x == 0 && y == 0)
                        cell.AddComponent<NetworkStartPosition>();
                }
            BattleManager manager = Go("BattleManager", null).AddComponent<BattleManager>();
            manager.ennemies = new[]
            {
                new EntityPosition { Prefab = enemy.transform, Position = new Coord2(3, 3) },
                new EntityPosition { Prefab = enemy.transform, Position = new Coord2(5, 2) }
            };
            GameObject bar = Go("SpellBar", null);
            bar.AddComponent<SpellBar>();
            for (int i = 1; i <= 5; i++)
            {
                GameObject button = Go("Spell " + i, bar);
                button.AddComponent<Button>();
                button.AddComponent<Image>();
                Go("Text", button).AddComponent<Text>();
            }
            GameObject ended = Go("BattleEnded", null);
            ended.AddComponent<BattleEnded>().scorePrefab = scoreRow;
            ended.AddComponent<Image>().enabled = false;
            GameObject panel = Go("Panel", ended);
            panel.SetActive(false);
            Button("Return", panel, manager.ReturnToMap);
            BuildEscMenu();
        };
    }
}
