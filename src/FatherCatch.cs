/*
 * Runs a grab-and-throw skill for its player, but only on the client that owns the player's
 * photonView. While the TryCatching animator float is at least 1, it grabs the first collider on
 * the owner's layer inside radius that is not the owner. After a grab it waits for SpecialDoDamage
 * to reach 2, throws the victim and destroys itself. OnEnable resets this state and takes
 * myControl from a child BaseSkill.
 */
using UnityEngine;

public class FatherCatch : MonoBehaviour 
{
	public float radius;
	
	private PlayerControl myControl;
	private bool isCatch;
	private bool isThrow;
	
	private PlayerControl catchPlayer;
	
    void OnEnable()
    {
        isCatch = false;
        isThrow = false;
        catchPlayer = null;
    	myControl = GetComponentInChildren<BaseSkill>().myControl;
    }
    
    void Update()
    {
    	if(myControl.photonView.isMine)
    	{
    		if(!isCatch)
	    	{
	    		if(myControl.animator.GetFloat("TryCatching")>=1)
		    	{
		        	// The mask keeps only the owner's own layer; for example, layer 8 gives 1<<8 =
		        	// 256.
		        	Collider[] list_collider = Physics.OverlapSphere(transform.position, radius ,1<<myControl.gameObject.layer);
		        	foreach( Collider c in list_collider)
		        	{
		            	GameObject temp = c.gameObject;
		            	if(temp != myControl.gameObject)
		            	{
		                	Debug.Log("Catch " + temp.name);
		                	isCatch = true;
		                    catchPlayer = temp.GetComponent<PlayerControl>();
		                	catchPlayer.DoCatchedByFather(myControl.transform);
		                    myControl.DoFatherCatch(catchPlayer);
		                	break;
		            	}
		        	}
		        }else{
		    		// Reached when TryCatching is below 1 and nobody has been grabbed; while it
		    		// stays at 1 or more with nobody nearby, the search repeats every frame.
		    		Destroy(gameObject);
		    	}
	    	}else if(isCatch && !isThrow){
	    		if(myControl.animator.GetFloat("SpecialDoDamage")>=2)
		    	{
		            isThrow = true;
		            // Example: AttackForceZ 5, AttackForceY 3 and forward (0,0,1) give a force of
		            // (0,3,5).
		            Vector3 force = myControl.animator.GetFloat("AttackForceZ")*myControl.transform.forward +
		            				myControl.animator.GetFloat("AttackForceY")*Vector3.up;
		    		catchPlayer.DoFatherThrowed(force);
		    		Destroy(gameObject);
		    	}	
	    	}
    	}
	}
}
