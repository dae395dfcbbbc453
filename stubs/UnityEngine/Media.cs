// A stand-in for the Unity engine: sound, animation and sprites hold their state; nothing is heard or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
  public class AudioClip : Object
  {
    public float length;
  }

  public class AudioSource : Component
  {
    public AudioClip clip;
    public float pitch = 1, time;
    public bool isPlaying { get; private set; }

    public void Play() { isPlaying = true; }
    public void PlayDelayed(float delay) { Play(); }
    public void Stop() { isPlaying = false; }
  }

  public class Animator : Component
  {
    Dictionary<string, bool> bools = new Dictionary<string, bool>();

    public void SetBool(string name, bool value) { bools[name] = value; }
    public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
  }

  public class SpriteRenderer : Component
  {
    public Color color = new Color(1, 1, 1);
  }
}
