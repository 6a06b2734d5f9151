namespace BitStore
{
	/// <summary>
	/// An object that writes its state to a Writer and reads it back from a Reader in the same order.
	/// </summary>
	public interface Serializable
	{
		void Serialize(Writer writer);
		void Restore(Reader reader);
	}
}
