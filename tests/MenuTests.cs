using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
  [Fact]
  public void StartShowsTheMenuAndPlaysOneMusic()
  {
    PlayerPrefs.DeleteAll();
    Host.Start();
    Assert.StartsWith("menu: [start]  quit", Host.Show());
    // A second start must not add a second music player.
    Host.Start();
    Assert.Single(UnityEngine.Object.FindObjectsOfType<MusicPlayer>());
    Assert.True(MusicPlayer.Instance.GetComponent<AudioSource>().isPlaying);
  }

  [Fact]
  public void ContinueLoadsTheSavedLevelAndIsRefusedWithoutOne()
  {
    PlayerPrefs.DeleteAll();
    Host.Start();
    // With no saved level, continue is refused.
    Assert.StartsWith("can't", Host.Type("continue"));
    SaveLoad.Save(2);
    Host.Start();
    // A saved level makes continue the selected button.
    Assert.StartsWith("menu: start  [continue]", Host.Show());
    Host.Type("continue");
    Assert.Equal(2, Application.loadedLevel);
  }

  [Fact]
  public void StartStopsTheMenuAudioAndLoadsLevelOne()
  {
    Host.Start();
    var audio = UnityEngine.Object.FindObjectsOfType<SplashMenu>()[0].GetComponent<AudioSource>();
    Host.Type("start");
    Assert.False(audio.isPlaying);
    Assert.Equal(1, Application.loadedLevel);
  }

  [Theory, InlineData("quit"), InlineData("escape")]
  public void QuitEndsTheProgram(string line)
  {
    Host.Start();
    Host.Type(line);
    Assert.True(Application.hasQuit);
  }

  [Fact]
  public void FullscreenGoesBackToTheWindow()
  {
    Host.Start();
    Assert.EndsWith("full screen\n", Host.Type("fullscreen"));
    // A second press toggles back to the window at 1180x720.
    Assert.EndsWith("window 1180x720\n", Host.Type("fullscreen"));
  }

  [Fact]
  public void HomeOpensTheHomepage()
  {
    var output = new StringWriter();
    // OpenURL only writes to the console, so the console output is captured to see it.
    Console.SetOut(output);
    Host.Start();
    Host.Type("home");
    Assert.Contains("opening http://homepage.example/", output.ToString());
  }
}
