/*
 * Runs the title screen: starts the music if it is not playing, and sets a windowed resolution. It
 * reads saved progress to decide whether Continue is shown and which button is focused. It also
 * loads a level scene, quits, or toggles fullscreen.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashMenu : MonoBehaviour {

  AudioSource[] audioSources;

  public AudioClip click;

  public Button startButton;
  public Button continueButton;
  public MusicPlayer musicPrefab;

  /// <summary>
  /// Level 1 means no progress, which hides Continue.
  /// </summary>
  private int progress = 1;

  public int width = 1180;
  public int height = 720;

	// Use this for initialization
	void Start ()
  { 
    if (MusicPlayer.Instance == null) Instantiate(musicPrefab);

    Screen.SetResolution(width, height, false);
    audioSources = GetComponents<AudioSource>();

    if (SaveLoad.HasSave()) progress = SaveLoad.Load();

		// Continue is shown only when the save points past level 1.
		continueButton.gameObject.SetActive(!(progress == 1));

		if(progress == 1) {
			startButton.Select();
		} else {
			continueButton.Select();
		}

  }

  public void StopAudio()
  {
    foreach(var audioSource in audioSources)
    {      
      audioSource.Stop();
    }
  }

  public void StartGame()
  {
    StopAudio();
		progress = 1;
    // Progress is used as the scene index, so a new game loads scene 1.
    Application.LoadLevel(progress);
  }

  public void Continue()
  {
    StopAudio();
    Application.LoadLevel(progress);
  }

  public void Quit()
  {
    StopAudio();
    Application.Quit();
  }

  public void OpenHomeUrl()
  {
    Application.OpenURL("http://homepage.example/");
  }


  public void Fullscreen()
  {
    if (Screen.fullScreen)
    {
      // Leaving fullscreen also restores the set window size.
      Screen.SetResolution(width, height, false);
    }
    else
    {
      Screen.fullScreen = !Screen.fullScreen;
    }
  }

  // Update is called once per frame
  void Update ()
  { 
    // Holding Escape quits at once on any frame.
    if (Input.GetKey(KeyCode.Escape))
    {
      StopAudio();
      Application.Quit();
    }
    
  }
}
