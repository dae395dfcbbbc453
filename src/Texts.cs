/*
 * Holds the story lines shown in the intro.
 */
using UnityEngine;

public class Texts
{
  /// <summary>
  /// The lines are shown in this order.
  /// </summary>
  public static string[] intro = {
    "Once upon a time in a normal kingdom there lived a dwarf.",
    "He was fond of geology and puzzles, as well as drinking beer.",
    "His neighbour the Great Mage once bet 10 barrels of the finest ale.",
    "The bet was about solving the underground puzzle.",
    "Our dwarf was nerdy enough to accept the challenge.",
    "So here we are. Solving wizards tricky dungeon..."
  };

}
