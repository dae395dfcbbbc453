/*
 * One monster route step: a grid offset and how often to repeat it.
 */
using System;


[Serializable] 
public struct MonsterGuideStep
{
  public int x, y, repeat;
}
