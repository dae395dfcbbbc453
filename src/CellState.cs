/*
 * Holds a cell's item types, their scene objects and whether it was passed.
 */
using UnityEngine;
using System;


[Serializable]
public struct CellState
{
  public ItemType[] type;
  public GameObject[] content;
  public bool passed;
}
