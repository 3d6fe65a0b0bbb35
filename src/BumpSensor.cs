/*
 * Forwards trigger contacts to the virtual SendMessageToReceiver, at most once per
 * intervalBetweenSend seconds, unless another contact's cooldown ends sooner.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BumpSensor : MonoBehaviour
{
    public GameObject ownerObject;
    private OrbFactory orbFactory;
    public float intervalBetweenSend = 0.75f;
    private bool isAbleToSend=true;
    public bool isEnabled = true;
    
    public virtual void Awake()
    {
        orbFactory = (OrbFactory)ownerObject.GetComponentInChildren(typeof(OrbFactory));
    }
    
    public virtual void OnTriggerEnter(Collider other)
    {
        if(isAbleToSend)
            SendMessageToReceiver(other);
        
        // A cooldown coroutine starts on every trigger entry, even an ignored one. The earliest
        // one to finish sets isAbleToSend back to true.
        StartCoroutine(onTimer());
    }
    
    public virtual void SendMessageToReceiver(Collider other)
    {
    }
    
    public virtual IEnumerator onTimer() 
    {
        isAbleToSend = false;
        yield return new WaitForSeconds(intervalBetweenSend);
        isAbleToSend = true;
    }
}
