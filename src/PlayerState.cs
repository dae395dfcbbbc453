/*
 * A snapshot of the player's position, health and hands, stored in the undo history.
 */
using System;

[Serializable]
public class PlayerState
{
	public int x;
	public int y;

  public int maxHealth;
  public int currentHealth;

	public Item? rightHand;
	public Item? leftHand;
}
