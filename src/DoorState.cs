/*
 * Holds whether a door is open so it can be restored.
 */
using System;

[Serializable]
public struct DoorState
{
  public bool open;
}
