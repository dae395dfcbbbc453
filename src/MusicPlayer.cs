/*
 * Starts the music when it awakes and keeps its object alive across level loads.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
  public static MusicPlayer Instance;

  void Awake()
  {
    Instance = this;
    DontDestroyOnLoad(gameObject);
    GetComponent<AudioSource>().Play();
  }
}
