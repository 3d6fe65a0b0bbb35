/*
 * Counts bumps from colliders tagged Player and groups them into combos. Each accepted bump
 * restarts a comboInterval window. When the window runs out with no new bump, the combo's count is
 * appended to comboCountHistory and reset.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BumpReceiver : MonoBehaviour
{
    public int currentComboCount=0;
    public int totalBumpCount=0;
    public float comboInterval = 3.5f;
    public float comboTimer = 0;
    public ArrayList comboCountHistory = new ArrayList();
    public bool isEnabled = true;
    
    public bool isComboMode = false;
    
    [RPC] 
    public virtual void AddCount(Collider other) 
    {
        if(other.tag=="Player"&&isEnabled) {
            // checked makes the counters throw OverflowException instead of wrapping around.
            totalBumpCount = checked(totalBumpCount + 1);
            currentComboCount = checked(currentComboCount + 1);
            comboTimer = 0;
            isComboMode = true;
        }
    }   
    
    public virtual void Update()
    {
        if(isComboMode) comboTimer+=Time.deltaTime;
        // With comboInterval 3.5, bumps at 0s and 2s form one combo of 2, which is recorded at
        // about 5.5s.
        if(comboTimer>comboInterval) {
            isComboMode = false;
            comboCountHistory.Add(currentComboCount);
            currentComboCount = 0;
            comboTimer = 0;
        }
    }
}
