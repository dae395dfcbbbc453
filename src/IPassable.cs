/// <summary>
/// Lets an object decide whether a given item type may enter a cell.
/// </summary>
public interface IPassable
{
	bool IsPassable(ItemType forWhom, Field field, GameCell cell);
}
