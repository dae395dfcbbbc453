/*
 * Drives whole levels through the console host and checks what the host prints, along with the
 * player's hand and health, the loaded level and the saved progress. Play is the shared entry
 * point, and PieceTests uses it too. Each test begins with Play, so what a level shows depends
 * only on the lines typed after it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
  // A new run of the game that starts the level from the menu, and the lines typed there; the last screen
  public static string Play(int level, params string[] lines)
  {
    Host.Start();
    // Level 1 is entered with "start". A later level is saved first and the host started again, so
    // the menu's continue loads it.
    if (level > 1)
    {
      SaveLoad.Save(level);
      Host.Start();
    }
    string screen = Host.Type(level > 1 ? "continue" : "start");
    foreach (string line in lines) { screen = Host.Type(line); }
    return screen;
  }

  /// <summary>
  /// Only meaningful once a level is loaded, since it reads through GameManager.Instance.
  /// </summary>
  public static Player Player { get { return GameManager.Instance.player; } }

  /// <summary>
  /// Trail sprites are found by their name prefix, so undo can be checked to take away the ones a
  /// step left.
  /// </summary>
  static int TrailSprites()
  {
    return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name.StartsWith("Trail"));
  }

  [Fact]
  public void LevelLoadsItsCellsBordersAndDiggables()
  {
    string screen = Play(1);
    Assert.Contains("#########\n#@VSSR.E#\n####P.B##\n   ##### \n", screen);
    Assert.Contains("diggables left 3", screen);
  }

  [Fact]
  public void SandNeedsAShovelAndRockAPickaxe()
  {
    Assert.Contains("#,v@SR.E#", Play(1, "right", "right"));
    // The shovel picked up with two uses has dug one sand cell. The next dig spends its last use
    // and empties the hand.
    Assert.Equal(1, Player.RightHand.Value.usesLeft);
    Host.Type("right");
    Assert.Null(Player.RightHand);
    Assert.Contains("#,vs@R.E#", Host.Type("right"));
    Host.Type("down");
    Host.Type("right");
    // The pickaxe is taken from the cell below, and the rock is dug by entering it from below.
    Assert.Contains("#,vss@.E#", Host.Type("up"));
    Assert.Contains("#,vss@.E#", Host.Type("left"));
  }

  [Fact]
  public void ItemsGoToTheHandAndBeerRaisesHealth()
  {
    string screen = Play(1, "right");
    Assert.Contains("beside him: IconShovel", screen);
    Assert.Contains("Hand: Shovel x2", screen);
    // The route right, right, right, down, right, right ends on the beer cell in row 2.
    Assert.Contains("health 2/2", Play(1, "right", "right", "right", "down", "right", "right"));
  }

  [Fact]
  public void UndoAndResetTakeStepsBackWhole()
  {
    string atPickaxe = Play(1, "right", "right", "right", "down");
    string beforeBeer = Host.Type("right");
    int trail = TrailSprites();
    Host.Type("right");
    // Undo must give back the exact screen and remove the trail sprite that the undone step added.
    Assert.Equal(beforeBeer, Host.Type("undo"));
    Assert.Equal(trail, TrailSprites());
    Assert.Equal(atPickaxe, Host.Type("left"));
    // Reset brings back the starting layout and clears the undo history.
    Assert.Contains("#@VSSR.E#\n####P.B##\n", Host.Type("reset"));
    Assert.False(Player.CanUndo());
  }

  [Fact]
  public void ExitsLoadTheSavedNextLevelThenTheMenu()
  {
    // Clears saved progress, so the save checked below can only come from the level 1 exit.
    PlayerPrefs.DeleteAll();
    Play(1, "right", "right", "right", "down", "right", "right", "up", "right");
    Assert.Equal(2, Application.loadedLevel);
    Assert.Equal(2, SaveLoad.Load());
    // The level 3 exit loads level 0, the menu, rather than a further level.
    Play(3, "right", "down", "right", "right", "right", "right");
    Assert.Contains("##l,kd@C#", Host.Type("right"));
    Host.Type("down");
    Host.Type("right");
    Host.Type("up");
    Assert.Equal(0, Application.loadedLevel);
  }

  [Fact]
  public void LevelOneShowsTheIntro()
  {
    Assert.Contains("Intro: " + string.Join("\n", Texts.intro) + "\n", Play(1));
  }

  [Fact]
  public void EditorCallsEmptyALayerResizeAndTellFreeSpace()
  {
    Play(1);
    Field field = GameManager.Instance.field;
    // Layer 0 of cell (1,1) holds the shovel. Setting it to None must both empty the layer and
    // destroy the object.
    GameCell cell = field.GetCell(1, 1);
    GameObject shovel = cell.Content[0];
    cell.EditorSet(0, ItemType.None, null);
    Assert.Null(cell.Content[0]);
    Assert.True(shovel == null);
    Assert.True(field.IsFree(6, 1, 1, 0));
    Assert.False(field.IsFree(2, 1, 0, -1));
    // After resizing to 2 by 2, only cells with both coordinates below 2 remain, and the object of
    // a removed cell is gone from the field.
    field.Resize(2, 2);
    Assert.False(field.CellExists(2, 1));
    Assert.True(field.CellExists(1, 1));
    Assert.Null(field.transform.Find("Cell_02_01"));
  }
}
