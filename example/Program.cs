// The console host: it does the Unity engine's part for the game. It builds the scenes and the prefabs
// as the Unity editor would have set them, runs frames, turns typed lines into keys and button clicks,
// and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
  /// <summary>
  /// Typed words for keys. A press lasts only the next frame, because RunFrame clears the pressed
  /// keys after each one.
  /// </summary>
  static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
  {
    ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow, ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow,
    ["undo"] = KeyCode.Z, ["reset"] = KeyCode.R, ["escape"] = KeyCode.Escape
  };
  /// <summary>
  /// The buttons of the current scene by name. Build clears it, so the menu's buttons are gone once
  /// a level loads.
  /// </summary>
  static readonly Dictionary<string, (Button button, Action click)> buttons = new Dictionary<string, (Button, Action)>();

  // The levels, top row first: one character a cell, by ItemType as in symbols; '@' the dwarf, ' ' no cell.
  static readonly string[][] levels =
  {
    new[] { "@VSSR.E", "   P.B " },
    new[] { "   U    F", "@B..W.ME.", "...     ." },
    new[] { "@O.    ", " LGKDVC", "     S." },
  };
  /// <summary>
  /// A character's index here is the ItemType value it is cast to when building and indexed by when
  /// drawing. '@' and ' ' are not in the string.
  /// </summary>
  const string symbols = ".ERSMVPWCBUFLGKDO";

  public static void Main()
  {
    Start();
    Console.Write(Show());
    string line;
    // Ends when the game quits or the input runs out.
    while (!Application.hasQuit && (line = Console.ReadLine()) != null)
    {
      Console.Write(Type(line.Trim()));
    }
  }

  // Makes the prefabs once, then loads scene 0.
  public static void Start()
  {
    // Resources is static, so a second Start finds Music and does not make the prefabs and their
    // components again.
    if (Load("Music") == null) { MakePrefabs(); }
    Application.buildScene = Build;
    // Scene 0 is the menu and scene n is levels[n - 1], hence one more than the maps.
    Application.levelCount = levels.Length + 1;
    Application.hasQuit = false;
    // LoadLevel only queues the scene; the first frame of Settle removes the old roots and calls
    // Build.
    Application.LoadLevel(0);
    Settle();
  }

  // Presses the key or clicks the shown button that the line names, runs frames until the game is still
  // and returns the screen.
  public static string Type(string line)
  {
    if (keys.TryGetValue(line, out KeyCode key)) { Input.Press(key); }
    else if (buttons.TryGetValue(line, out var shown) && shown.button && shown.button.gameObject.activeInHierarchy) { shown.click(); }
    else { return "can't: " + line + "\n"; }
    Settle();
    // After Quit nothing is shown.
    return Application.hasQuit ? "" : Show();
  }

  static void Settle()
  {
    // At least one frame runs so that a press is seen. After that, frames go on while any
    // behaviour is unstarted, a coroutine runs or a level waits, up to 2000 frames, which is 100
    // seconds at deltaTime 0.05.
    for (int frame = 0; frame == 0 || frame < 2000 && !Application.IsStill; frame++) { Application.RunFrame(); }
  }

  static void MakePrefabs()
  {
    var music = new GameObject("Music");
    Resources.Add(music);
    music.AddComponent<AudioSource>();
    music.AddComponent<MusicPlayer>();

    foreach (string name in new[] { "BorderInternalCorner", "BorderExternalCorner", "BorderSide", "BorderCenter", "TrailUp", "TrailRight", "TrailDown", "TrailLeft", "IconNone", "IconShovel", "IconPickaxe", "IconSword", "IconKey" })
    {
      Prefab(name);
    }
    var cell = Prefab("Cell");
    cell.AddComponent<GameCell>();
    new GameObject("sprite").transform.parent = cell.transform;
    // One prefab per ItemType from Exit through Boulder, named after the enum, so
    // Load(type.ToString()) finds each of them.
    for (var type = ItemType.Exit; type <= ItemType.Boulder; type++) { Prefab(type.ToString()); }
    Load("Sand").AddComponent<Diggable>();
    Load("Rock").AddComponent<Diggable>();
    // A shovel has two uses on sand; the other tools have one each.
    Tool(ItemType.Shovel, 2, ItemType.Sand);
    Tool(ItemType.Pickaxe, 1, ItemType.Rock);
    Tool(ItemType.Sword, 1, ItemType.Monster);
    Tool(ItemType.Key, 1, ItemType.Door);
    // The guide goes down then up, each repeat times: UpDown(2) gives down, down, up, up.
    Load("MonsterUpDown").AddComponent<Monster>().guide = UpDown(1);
    Load("MonsterUpDownFull").AddComponent<Monster>().guide = UpDown(2);
    Load("Monster").AddComponent<Monster>();
    Load("Boulder").AddComponent<Boulder>();
    Load("Lever").AddComponent<Lever>();
    // Both are Doors; only the gate ignores keys and waits for a lever.
    Load("Gate").AddComponent<Door>().isGate = true;
    Load("Door").AddComponent<Door>();
  }

  // A prefab with blank placeholder art
  static GameObject Prefab(string name)
  {
    var prefab = new GameObject(name);
    Resources.Add(prefab);
    prefab.AddComponent<SpriteRenderer>();
    return prefab;
  }

  static GameObject Load(string name) { return Resources.Load<GameObject>(name); }

  static MonsterGuideStep[] UpDown(int repeat)
  {
    return new[] { new MonsterGuideStep { y = -1, repeat = repeat }, new MonsterGuideStep { y = 1, repeat = repeat } };
  }

  static void Tool(ItemType type, int uses, ItemType target)
  {
    Load(type.ToString()).AddComponent<Pickup>().item = new Item { type = type, usesLeft = uses, targetType = target };
  }

  static void Build(int level)
  {
    buttons.Clear();
    if (level == 0) { BuildMenu(); }
    else { BuildLevel(levels[level - 1]); }
  }

  // As the level editor builds a level, then the Player and the GameManager as the scene holds them
  static void BuildLevel(string[] map)
  {
    var fieldObj = new GameObject("Field");
    // While the field is inactive, AddComponent does not wake it, so Field's Awake waits for
    // SetActive(true), after the prefabs and cells are set.
    fieldObj.SetActive(false);
    var field = fieldObj.AddComponent<Field>();
    field.cellPrefab = Load("Cell");
    field.borderPrefabs = new BorderPrefabs { internalCorner = Load("BorderInternalCorner"), externalCorner = Load("BorderExternalCorner"), side = Load("BorderSide"), center = Load("BorderCenter") };
    // The width is the longest row and the height is the number of rows; cells past a short row's
    // end are never made.
    field.Resize(map.Max(row => row.Length), map.Length);
    var start = new Vector3();
    for (int y = 0; y < field.height; y++)
    {
      // Rows run top first, so y counts from the bottom. In level 1, with two rows, "@VSSR.E" is y
      // = 1, and the dwarf starts at (0, 1).
      for (int x = 0; x < map[field.height - 1 - y].Length; x++)
      {
        char symbol = map[field.height - 1 - y][x];
        if (symbol == ' ') { continue; }
        // Every non-blank symbol, '@' included, gets a cell from a copy of the cell prefab.
        var cell = field.InitCell(x, y, UnityEngine.Object.Instantiate(field.cellPrefab)).GetComponent<GameCell>();
        var type = (ItemType)symbols.IndexOf(symbol);
        if (symbol == '@') { start = new Vector3(x, y); }
        else if (type > ItemType.None) { cell.EditorSet(field.TypeToLayer(type), type, cell.CreateContentFromItem(type)); }
      }
    }
    fieldObj.SetActive(true);

    var playerObj = new GameObject("Player");
    // The player stays inactive until its parts, fields and manager exist, so its Awake sees them
    // all.
    playerObj.SetActive(false);
    playerObj.transform.position = start;
    foreach (string part in new[] { "RightHand", "PlayerBody", "PlayerDead" }) { new GameObject(part).transform.parent = playerObj.transform; }
    playerObj.transform.Find("PlayerDead").gameObject.SetActive(false);
    playerObj.AddComponent<Animator>();
    var player = playerObj.AddComponent<Player>();
    // The host never adds PlayerPath, so it comes with AddComponent<Player>, since the stub adds
    // types named by RequireComponent.
    playerObj.GetComponent<PlayerPath>().spritePrefab = new[] { "TrailUp", "TrailRight", "TrailDown", "TrailLeft" }.Select(Load).ToArray();
    player.breakingClip = new AudioClip { length = 1 };
    player.state = new PlayerState();
    player.firstState = new PlayerState { maxHealth = 1, currentHealth = 1 };

    var manager = new GameObject("GameManager").AddComponent<GameManager>();
    manager.field = field;
    manager.player = player;
    manager.handText = new GameObject("Hand").AddComponent<Text>();
    manager.introText = new GameObject("Intro").AddComponent<Text>();
    // Starts run on the next frame; GameManager's Start then marks the start cell as passed.
    playerObj.SetActive(true);
  }

  static void BuildMenu()
  {
    var obj = new GameObject("SplashMenu");
    obj.SetActive(false);
    var menu = obj.AddComponent<SplashMenu>();
    obj.AddComponent<AudioSource>().Play();
    menu.musicPrefab = Load("Music").GetComponent<MusicPlayer>();
    // MenuButton both stores the button for the menu and registers it for Type.
    menu.startButton = MenuButton("start", menu.StartGame);
    menu.continueButton = MenuButton("continue", menu.Continue);
    MenuButton("quit", menu.Quit);
    MenuButton("fullscreen", menu.Fullscreen);
    MenuButton("home", menu.OpenHomeUrl);
    obj.SetActive(true);
  }

  static Button MenuButton(string name, Action click)
  {
    var button = new GameObject(name).AddComponent<Button>();
    buttons[name] = (button, click);
    return button;
  }

  public static string Show()
  {
    if (Application.loadedLevel > 0) { return ShowLevel(); }
    var shown = buttons.Where(b => b.Value.button.gameObject.activeInHierarchy);
    // The button the event system has selected is shown in brackets.
    return "menu: " + string.Join("  ", shown.Select(b => b.Value.button == Button.selected ? "[" + b.Key + "]" : b.Key)) + "\n"
      + (Screen.fullScreen ? "full screen" : "window " + Screen.width + "x" + Screen.height) + "\n";
  }

  // The grid from top to bottom: the dwarf '@' ('X' dead), each cell's top content by its symbol, lower case once
  // passed ('.' empty, ',' passed empty), '#' a border tile; then health, the icon beside him and the texts shown
  static string ShowLevel()
  {
    var field = UnityEngine.Object.FindObjectsOfType<Field>()[0];
    var player = UnityEngine.Object.FindObjectsOfType<Player>()[0];
    var objects = UnityEngine.Object.FindObjectsOfType<Transform>();
    // Border tiles are floored to whole cells so they can be matched with grid positions.
    var borders = objects.Where(t => t.gameObject.name.StartsWith("Border")).Select(t => ((int)Math.Floor(t.position.x), (int)Math.Floor(t.position.y))).ToList();
    var screen = new StringBuilder("level " + Application.loadedLevel + "\n");
    // The range runs from -1 to height and from -1 to width, so the border ring outside the grid
    // is drawn too.
    for (int y = field.height; y >= -1; y--)
    {
      for (int x = -1; x <= field.width; x++)
      {
        // The dwarf wins over a cell, a cell over a border, and a border over a blank.
        screen.Append(x == player.X && y == player.Y ? (player.IsDead ? 'X' : '@') : field.CellExists(x, y) ? Symbol(field.GetCell(x, y)) : borders.Contains((x, y)) ? '#' : ' ');
      }
      screen.Append('\n');
    }
    // Only active objects are found, so a hidden icon counts as nothing.
    var icon = objects.FirstOrDefault(t => t.parent == player.transform && t.gameObject.name.StartsWith("Icon"));
    screen.Append("health " + player.CurrentHealth + "/" + player.state.maxHealth + "  beside him: " + (icon == null ? "nothing" : icon.gameObject.name) + "  diggables left " + field.DiggablesLeft + "\n");
    foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != "")) { screen.Append(text.gameObject.name + ": " + text.text + "\n"); }
    return screen.ToString();
  }

  static char Symbol(GameCell cell)
  {
    // Layer 1 is shown when its content exists and is active; otherwise layer 0 is.
    int layer = cell.Content[1] != null && cell.Content[1].activeSelf ? 1 : 0;
    char symbol = cell.Content[layer] != null && cell.Content[layer].activeSelf ? symbols[(int)cell.Type[layer]] : '.';
    // A passed cell shows lower case, or ',' when empty.
    return !cell.Passed ? symbol : symbol == '.' ? ',' : char.ToLower(symbol);
  }
}
