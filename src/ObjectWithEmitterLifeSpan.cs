/*
 * Timed cleanup for particle objects: emission stops after lifeSpan seconds and the object is
 * destroyed secondsBeforeDestroy seconds later, ten seconds in all with the defaults.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ObjectWithEmitterLifeSpan : MonoBehaviour {
	 public ParticleEmitter[] emitters;
	 public float lifeSpan=5;
	 public float secondsBeforeDestroy = 5;
	
	 public virtual IEnumerator Start(){
		 yield return new WaitForSeconds(lifeSpan);
		 
		 for (int i = 0; i< emitters.Length; i++)
			emitters[i].emit = false; //'clean' the emitter to remove shadow particles.
		 
		 yield return new WaitForSeconds(secondsBeforeDestroy); 
		 Destroy (this.gameObject);
     }
	 public void Main(){}
}
