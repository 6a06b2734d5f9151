// Stand-in for the Unity engine (UnityEngine.ISerializationCallbackReceiver): hooks JsonUtility calls around (de)serialization.
namespace UnityEngine
{
	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();

		void OnAfterDeserialize();
	}
}
