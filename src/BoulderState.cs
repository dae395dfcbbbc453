/*
 * Holds a boulder's grid coordinates so they can be saved and restored.
 */
using System;

[Serializable]
public struct BoulderState 
{
  public int x, y;
}
