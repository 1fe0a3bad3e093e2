/*
 * Runs a fireball skill. One frame after enabling, it gives the owner a copy of castArmor. When
 * SpecialDoDamage reaches 2, it spawns fireBallFx here with the owner as its BaseSkill control;
 * when it reaches 3, it starts the ball's LightningBall movement and clears the armor. Nothing
 * here checks photonView ownership, so every client with this component runs it.
 */
using UnityEngine;
using System.Collections;

public class ZtonFireBallCast : MonoBehaviour 
{
    private PlayerControl myControl;
    public PlayerArmor castArmor;
    
    private LightningBall fireballScript;
    
    public SpecialFx fireBallFx;
    private GameObject fireBallObject;
    
    private bool isSpawnFireBall;
    private bool isFireBallThrow;
    private bool isInit;
    
    void OnEnable()
    {
        isInit = false;
        StartCoroutine(Init());
    }
    
    private IEnumerator Init()
    {
        // isInit keeps Update idle until this delayed setup has finished.
        yield return null;
        
        isInit = true;
        
        isSpawnFireBall = false;
        isFireBallThrow = false;
        myControl = GetComponent<BaseSkill>().myControl; 
        
        // A new PlayerArmor with castArmor's value and type is passed, so castArmor itself is
        // never handed to DoSetArmor.
        PlayerArmor tempArmor = new PlayerArmor();
        tempArmor.armorValue = castArmor.armorValue;
        tempArmor.type = castArmor.type;
        myControl.DoSetArmor(tempArmor); 
    }
        
    void Update()
    {
        if(!isInit)
        {
            return;
        }
        
        if(!isSpawnFireBall)
        {
            if(myControl.animator.GetFloat("SpecialDoDamage")>=2)
            {
                isSpawnFireBall = true;
                fireBallFx.spawnTarget = transform;
                // fireBallFx.instance is read right after StartCoroutine, so Spawn must assign it
                // before its first yield.
                StartCoroutine(fireBallFx.Spawn(myControl.photonView));
                fireBallObject = fireBallFx.instance;
                fireBallObject.GetComponent<BaseSkill>().myControl = myControl; 
                
                fireballScript = fireBallObject.GetComponent<LightningBall>();
            }
        }else{
            // The throw is in the else branch. If the parameter jumps from below 2 to 3 in one
            // frame, the spawn happens that frame and the throw on the next.
            if(!isFireBallThrow && myControl.animator.GetFloat("SpecialDoDamage")>=3)
            {
                isFireBallThrow = true;
                fireballScript.StartMove();
                
                PlayerArmor tempArmor = new PlayerArmor();
                // Clearing the armor ends the protection granted in Init once the ball is thrown.
                tempArmor.ClearArmor();
                myControl.DoSetArmor(tempArmor);
            }    
        }
    }
}
