using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
  public static GameManager Instance;

  // The seconds between two steps of the dwarf
  public static float delayKeyPress = 0.2f;

  public Text handText;

  void Awake()
  {
    Instance = this;
  }

  public static IEnumerator AnimateTransparency(GameObject obj, float alpha, float seconds)
  {
    var renderers = obj.GetComponentsInChildren<SpriteRenderer>();
    while (renderers.Any(r => r.color.a != alpha))
    {
      foreach (var r in renderers)
      {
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
    source.pitch = -pitch;
    source.time = clip.length;
    source.Play();
  }

  public void UpdateHandIcons(Item? item)
  {
    handText.text = item.HasValue ? item.Value.type + " x" + item.Value.usesLeft : "";
  }
}
