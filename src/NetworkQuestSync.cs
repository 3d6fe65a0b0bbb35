/*
 * Sends or receives one int per NetworkView serialization pass; BitStream.Serialize writes the
 * local when writing and fills it when reading.
 */
using UnityEngine;

[System.Serializable]
public class NetworkQuestSync : MonoBehaviour {
	public NetworkQuestSync() {}
	public virtual void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info){
		int currentLevel = 0;
		if (stream.isWriting)
			stream.Serialize(ref currentLevel);
		else
			stream.Serialize(ref currentLevel);
	}
	
	public virtual void Main (){
	
	}
}
