/*
 * Pairs a game cell with a state snapshot of that cell.
 */
using System;

[Serializable]
public struct CellVersion {
  public GameCell cell;
  public CellState state;
}
