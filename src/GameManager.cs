/*
 * Runs one level frame by frame, with one GameManager reachable through Instance. Each Update
 * reads the keys: Z undoes one step, R undoes every step, and an arrow moves the dwarf one cell. A
 * move onto the cell he just left counts as an undo rather than a step. Reaching an exit saves
 * progress and loads the next scene. The static helpers are coroutines and an audio call that
 * other behaviours can use.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
  public static GameManager Instance;

  // The seconds between two steps of the dwarf
  public static float delayKeyPress = 0.2f;

  public Field field;
  public Player player;
  public Text handText;
  public Text introText;

  float nextStepTime;

  void Awake()
  {
    // Monster reads the player through this on every step, so a second GameManager would replace
    // the first for all of them.
    Instance = this;
  }

  void Start()
  {
    field.GetCell(player.X, player.Y).SetPassed(true);
    if (Application.loadedLevel == 1) { introText.text = string.Join("\n", Texts.intro); }
  }

  void Update()
  {
    if (Input.GetKeyDown(KeyCode.Z)) { Undo(false); }
    if (Input.GetKeyDown(KeyCode.R))
    {
      while (player.CanUndo()) { Undo(true); }
    }

    int dx = Input.GetKey(KeyCode.RightArrow) ? 1 : Input.GetKey(KeyCode.LeftArrow) ? -1 : 0;
    // Right and left win over up and down, and only one axis is set, so a move is never diagonal.
    int dy = dx != 0 ? 0 : Input.GetKey(KeyCode.UpArrow) ? 1 : Input.GetKey(KeyCode.DownArrow) ? -1 : 0;
    // Time.time < nextStepTime keeps a held arrow from stepping again within delayKeyPress
    // seconds.
    if (dx == 0 && dy == 0 || player.IsDead || Time.time < nextStepTime) { return; }

    int x = player.X + dx;
    int y = player.Y + dy;
    // Stepping back onto the cell just left undoes that step instead of recording a new one.
    if (player.PreviousStepMatches(x, y)) { Undo(false); }
    else if (field.MovePlayerTo(player, x, y)) { ExitIfReached(field.GetCell(x, y).Type[0]); }
    else { return; }
    nextStepTime = Time.time + delayKeyPress;
  }

  void Undo(bool isReset)
  {
    if (!player.CanUndo()) { return; }
    // The field goes first, then the listeners restore their own states, then the player; each
    // undo pops one entry from each of their stacks.
    field.UndoStep();
    field.NotifyListenersAboutUndo();
    player.UndoStep(isReset);
  }

  void ExitIfReached(ItemType type)
  {
    if (type != ItemType.Exit && type != ItemType.ExitConditional) { return; }
    player.ExitLevel();
    int next = Application.loadedLevel + 1;
    if (next < Application.levelCount) { SaveLoad.Save(next); }
    // The modulo wraps past the last level to scene 0. With four scenes, leaving level 3 gives
    // next = 4: nothing is saved and scene 0 loads.
    Application.LoadLevel(next % Application.levelCount);
  }

  public static IEnumerator AnimateTransparency(GameObject obj, float alpha, float seconds)
  {
    var renderers = obj.GetComponentsInChildren<SpriteRenderer>();
    while (renderers.Any(r => r.color.a != alpha))
    {
      foreach (var r in renderers)
      {
        // Alpha moves Time.deltaTime / seconds per frame. With deltaTime 0.05 and 0.5 seconds that
        // is 0.1 a frame, so a fade from 1 to 0 takes ten frames.
        r.color = new Color(r.color.r, r.color.g, r.color.b, Mathf.MoveTowards(r.color.a, alpha, Time.deltaTime / seconds));
      }
      yield return null;
    }
  }

  public static IEnumerator ActivateDelayed(GameObject obj, bool active, float seconds)
  {
    yield return new WaitForSeconds(seconds);
    if (obj) { obj.SetActive(active); }
  }

  public static void PlayClipBackwards(AudioSource source, AudioClip clip, float pitch)
  {
    source.clip = clip;
    // The negative pitch plays the clip backwards, so playback starts from the clip's end.
    source.pitch = -pitch;
    source.time = clip.length;
    source.Play();
  }

  public void UpdateHandIcons(Item? item)
  {
    handText.text = item.HasValue ? item.Value.type + " x" + item.Value.usesLeft : "";
  }
}
