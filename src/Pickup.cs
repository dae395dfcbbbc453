using UnityEngine;

// A tool lying in a cell: entering the cell puts it in the dwarf's right hand
public class Pickup : MonoBehaviour
{
  public Item item;
}
