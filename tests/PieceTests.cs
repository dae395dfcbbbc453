/*
 * Checks the pieces on levels 2 and 3: monsters, the sword, boulders, levers with gates, and keys
 * with doors. Each test plays through LevelTests.Play and reads the printed screen, and each
 * checks that undo gives back the piece's state.
 */
using UnityEngine;
using Xunit;

public class PieceTests
{
  [Fact]
  public void MonstersWalkWaitAndHitTheDwarfDead()
  {
    Assert.Contains("####.####.#\n#,@.UW.MEF#\n", LevelTests.Play(2, "right"));
    string screen = LevelTests.Play(2, "down", "right", "right", "up", "right");
    Assert.Contains("####U####.#\n#,B,XW.MEF#\n", screen);
    Assert.Contains("health 0/1", screen);
    Assert.True(LevelTests.Player.transform.Find("PlayerDead").gameObject.activeSelf);
    // Once the dwarf is dead, further moves leave the screen unchanged.
    Assert.Equal(screen, Host.Type("right"));
    Assert.Contains("####U####F#\n#,B@.W.ME.#\n", Host.Type("undo"));
    Assert.Contains("health 1/1", Host.Type("reset"));
  }

  [Fact]
  public void TheSwordSlaysAMonsterThatUndoBringsBack()
  {
    Assert.Contains("#,b,,w,@E", LevelTests.Play(2, "right", "right", "right", "right", "right", "right"));
    Assert.Contains("#,b,,w@ME", Host.Type("undo"));
    // Undoing the kill keeps the sword in the right hand.
    Assert.Equal(ItemType.Sword, LevelTests.Player.RightHand.Value.type);
  }

  [Fact]
  public void BouldersArePushedWhereTheyCanGo()
  {
    Assert.Contains("#,@O#####", LevelTests.Play(3, "right"));
    // A boulder with a wall behind it refuses the push, so the dwarf stays put.
    Assert.Contains("#,@O#####", Host.Type("right"));
    // Undo moves both the dwarf and the boulder back to where they started.
    Assert.Contains("#@O.#####", Host.Type("undo"));
  }

  [Fact]
  public void LeversOpenGatesAndKeysDoors()
  {
    Assert.Contains("##LGKDVC#", LevelTests.Play(3, "right"));
    Field field = GameManager.Instance.field;
    Assert.False(field.IsCellPassable(ItemType.Door, 2, 1));
    Assert.False(field.IsCellPassable(ItemType.None, 4, 1));
    Assert.Contains("##@.KDVC#", Host.Type("down"));
    Host.Type("right");
    Host.Type("right");
    // Passing the door uses up the key.
    Assert.Contains("##l,k@VC#", Host.Type("right"));
    Assert.Null(LevelTests.Player.RightHand);
    Host.Type("undo");
    Assert.Equal(ItemType.Key, LevelTests.Player.RightHand.Value.type);
    Host.Type("undo");
    Host.Type("undo");
    // Four undos close the gate again and restore the lever, the key and the door.
    Assert.Contains("##LGKDVC#", Host.Type("undo"));
  }
}
