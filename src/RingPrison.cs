/*
 * On Start, imprisons the PlayerControl taken from the child BaseSkill when its photonView is
 * owned here; OnDestroyAfter releases it.
 */
using UnityEngine;

public class RingPrison : MonoBehaviour 
{
    private PlayerControl myControl;
    
    void Start()
    {
        myControl = GetComponentInChildren<BaseSkill>().myControl;
        
        if(myControl.photonView.isMine)
        {
            myControl.DoRingPrison();
        }
    }
    
    void OnDestroyAfter()
    {
        if(myControl!=null)
        {
            myControl.DoUnPrison();
        }
    }
}
