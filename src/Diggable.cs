using UnityEngine;

public class Diggable : MonoBehaviour, IPassable
{
  // sand lets through a shovel, rock a pickaxe: the mover whose target is the cell's type
  public bool IsPassable(ItemType forWhom, Field field, GameCell cell)
  {
    return forWhom == cell.Type[0];
  }
}
