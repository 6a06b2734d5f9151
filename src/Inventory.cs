/// <summary>
/// The items a profile owns.
/// </summary>
public interface Inventory
{
	bool ownsItemId(string id);
}
