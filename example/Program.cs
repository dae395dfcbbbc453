// The console host: it does the Unity engine's part for the game. It builds the scenes and the prefabs
// as the Unity editor would have set them, runs frames, turns typed lines into keys and button clicks,
// and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
  static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
  {
    ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow, ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow,
    ["undo"] = KeyCode.Z, ["reset"] = KeyCode.R, ["escape"] = KeyCode.Escape
  };
  static readonly Dictionary<string, (Button button, Action click)> buttons = new Dictionary<string, (Button, Action)>();

  public static void Main()
  {
    Start();
    Console.Write(Show());
    string line;
    while (!Application.hasQuit && (line = Console.ReadLine()) != null)
    {
      Console.Write(Type(line.Trim()));
    }
  }

  // Makes the prefabs once, then loads scene 0.
  public static void Start()
  {
    if (Resources.Load<GameObject>("Music") == null) { MakePrefabs(); }
    Application.buildScene = Build;
    Application.levelCount = 1;
    Application.hasQuit = false;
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
    return Application.hasQuit ? "" : Show();
  }

  static void Settle()
  {
    for (int frame = 0; frame == 0 || frame < 2000 && !Application.IsStill; frame++) { Application.RunFrame(); }
  }

  static void MakePrefabs()
  {
    var music = new GameObject("Music");
    Resources.Add(music);
    music.AddComponent<AudioSource>();
    music.AddComponent<MusicPlayer>();
  }

  static void Build(int level)
  {
    buttons.Clear();
    if (level == 0) { BuildMenu(); }
  }

  static void BuildMenu()
  {
    var obj = new GameObject("SplashMenu");
    obj.SetActive(false);
    var menu = obj.AddComponent<SplashMenu>();
    obj.AddComponent<AudioSource>().Play();
    menu.musicPrefab = Resources.Load<GameObject>("Music").GetComponent<MusicPlayer>();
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
    var shown = buttons.Where(b => b.Value.button.gameObject.activeInHierarchy);
    return "menu: " + string.Join("  ", shown.Select(b => b.Value.button == Button.selected ? "[" + b.Key + "]" : b.Key)) + "\n"
      + (Screen.fullScreen ? "full screen" : "window " + Screen.width + "x" + Screen.height) + "\n";
  }
}
