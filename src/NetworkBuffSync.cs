/*
 * Syncs the Buff's power-up state as an int through the NetworkView. The writer sends its state,
 * and a reader sets the state and applies it at once.
 */
using UnityEngine;

[System.Serializable]
public class NetworkBuffSync : MonoBehaviour
{
    public Buff buff;
    
    public virtual void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
    {
        int powerUpValue = 0;
        if (stream.isWriting){
            powerUpValue = (int)buff.GetCurrentPowerUpState();
            stream.Serialize(ref powerUpValue);
        } else {
            stream.Serialize(ref powerUpValue);
            buff.SetCurrentPowerUpState((PowerUpType)powerUpValue);
            // Running UpdateBuff here applies the change right away. Buff.Update later syncs
            // previousPowerUpState and resets the timer.
            buff.UpdateBuff();
        }
    }
}
