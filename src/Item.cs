/*
 * Lists every kind of thing a cell or hand can hold.
 */
using System;

public enum ItemType
{
	None = 0,
	Exit,
	Rock,
	Sand,
	Monster,

	Shovel,
	Pickaxe,
  Sword,

  ExitConditional,

  Beer,

  MonsterUpDown,
  MonsterUpDownFull,
  
  Lever,
  Gate,

  Key,
  Door,

  Boulder
}

[Serializable]
public struct Item
{
  /// <summary>
  /// Each use lowers this by one, and the player drops the item at zero.
  /// </summary>
  public int usesLeft;
  public ItemType type;
  public ItemType targetType;  
}
