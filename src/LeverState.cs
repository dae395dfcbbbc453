/*
 * Holds whether a lever is pulled so it can be restored.
 */
using System;

[Serializable]
public struct LeverState
{
  public bool isPulled;
}
