/*
 * Holds a monster's position, life, route step and repeat count for restoring.
 */
using System;

[Serializable]
public struct MonsterState
{
  public int x;
  public int y;
  public bool isDead;
  public int currentDirection;
  public int repeatsDone;
}
