/*
 * Casts a prison effect once per component, and only on the client that owns the caster's
 * photonView. When SpecialDoDamage reaches 2, it looks for another collider on the caster's layer
 * within radius that lies at most angle degrees off the caster's forward direction, and takes the
 * one closest to that direction. It then spawns fxPrisonStatus on that target and makes the target
 * player the owner of the effect's BaseSkill.
 */
using UnityEngine;

public class RingPrisonCast : MonoBehaviour 
{
    public SpecialFx fxPrisonStatus;
    
    public float radius = 12f;
    public float angle = 45f;
    
    private PlayerControl myControl;
    private bool isCast;
    
    void Start()
    {
        myControl = GetComponentInChildren<BaseSkill>().myControl;
    }
    
    void Update()
    {
        if(myControl.photonView.isMine)
        {
            if(!isCast && myControl.animator.GetFloat("SpecialDoDamage")>=2f)
            {
                isCast = true;
                Transform myTransform = myControl.myTransform;
                Collider[] list_collider = Physics.OverlapSphere(myTransform.position, radius,1<<myControl.gameObject.layer);
                
                // The limit starts at angle and shrinks to each accepted candidate. With hits at
                // 30 and 10 degrees, the 10-degree one wins, and a tie goes to the later collider.
                float tTargetAngle = angle;
                
                GameObject target = null;
                
                foreach(Collider c in list_collider)
                {
                    if(c.gameObject != myControl.gameObject)
                    {
                        Vector3 distance = c.transform.position - myTransform.position;
                        float tAngle = Mathf.Abs(Vector3.Angle(myTransform.forward, distance));
                        
                        if(tAngle <= tTargetAngle)
                        {
                            tTargetAngle = tAngle;
                            target = c.gameObject;
                        }
                    }
                }
                
                if(target!=null)
                {
                    // A chosen collider without a PlayerControl ends the cast with no effect,
                    // because isCast is already true.
                    PlayerControl tPlayer = target.GetComponent<PlayerControl>();
                    if(tPlayer!=null)
                    {
                        fxPrisonStatus.spawnTarget = target.transform;
                        // instance is read right after StartCoroutine returns, so Spawn must
                        // assign it before its first yield.
                        StartCoroutine(fxPrisonStatus.Spawn(myControl.photonView));

                        GameObject obj = fxPrisonStatus.instance;
                        obj.GetComponent<BaseSkill>().myControl = tPlayer;
                    }
                }
            }
        }
    }
}
