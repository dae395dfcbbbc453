// A stand-in for the Unity engine: the application and its scenes and frames, resources, saved settings,
// input, time and the screen. The calls marked "Host" are for the console host, which does the engine's part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
  public static class Application
  {
    public static int loadedLevel, levelCount;
    // Host: builds the objects of a scene.
    public static Action<int> buildScene;
    // Host: the program ends once this is set.
    public static bool hasQuit;
    static int? levelToLoad;

    public static void LoadLevel(int level) { levelToLoad = level; }
    public static void Quit() { hasQuit = true; }
    public static void OpenURL(string url) { Console.WriteLine("opening " + url); }

    // Host: one frame: Start of the new behaviours, Update and coroutines, then the level asked for.
    public static void RunFrame()
    {
      var behaviours = GameObject.Scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
      behaviours.ForEach(b => b.Frame(false));
      behaviours.ForEach(b => b.Frame(true));
      Time.time += Time.deltaTime;
      Input.pressed.Clear();
      if (levelToLoad is int level)
      {
        levelToLoad = null;
        GameObject.Scene.Where(o => o.transform.parent == null && !o.kept).ToList().ForEach(o => o.Remove());
        loadedLevel = level;
        buildScene(level);
      }
    }

    // Host: nothing left to start, no coroutine running and no level to load.
    public static bool IsStill
    {
      get { return levelToLoad == null && !GameObject.Scene.Any(o => o.activeInHierarchy && o.components.OfType<MonoBehaviour>().Any(b => b.Busy)); }
    }
  }

  public static class Resources
  {
    static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    // Host: keeps the object as a prefab under its name, outside the scene.
    public static void Add(GameObject prefab)
    {
      prefab.prefab = true;
      prefabs[prefab.name] = prefab;
    }

    public static T Load<T>(string name) where T : Object
    {
      return prefabs.TryGetValue(name, out GameObject prefab) ? prefab as T : null;
    }
  }

  public static class PlayerPrefs
  {
    static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

    static Dictionary<string, int> Read()
    {
      if (!File.Exists(path)) { return new Dictionary<string, int>(); }
      return File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]));
    }

    public static bool HasKey(string key) { return Read().ContainsKey(key); }
    public static int GetInt(string key) { return Read().TryGetValue(key, out int value) ? value : 0; }
    public static void DeleteAll() { File.Delete(path); }

    public static void SetInt(string key, int value)
    {
      var values = Read();
      values[key] = value;
      File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
    }
  }

  public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, Z, R, Escape }

  public static class Input
  {
    internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

    // Host: the key is held down for the next frame.
    public static void Press(KeyCode key) { pressed.Add(key); }
    public static bool GetKey(KeyCode key) { return pressed.Contains(key); }
    public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
  }

  public static class Time
  {
    public static float deltaTime = 0.05f;
    public static float time;
  }

  public static class Screen
  {
    public static int width, height;
    public static bool fullScreen;

    public static void SetResolution(int newWidth, int newHeight, bool full)
    {
      width = newWidth;
      height = newHeight;
      fullScreen = full;
    }
  }
}
