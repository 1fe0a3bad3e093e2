/*
 * Moves a projectile forward on the owning client and syncs its position through the base class.
 * When its trigger touches anything other than the caster, it imprisons that object's
 * PlayerControl if there is one and asks itself to be destroyed.
 */
using UnityEngine;

public class RingPrisonProjectile : PrototypeSyncPosition
{
    private PlayerControl myControl;
    
    public float radius = 30;
    public float speed = 30;
    
    void Start()
    {
        myControl = GetComponentInChildren<BaseSkill>().myControl;
        // The trigger sphere takes its size from radius, which is 30 by default.
        GetComponent<SphereCollider>().radius = radius;
    }

    void Update()
    {
        if(photonView.isMine)
        {
            // Example: speed 30 and deltaTime 0.02 move it 0.6 units this frame.
            myTransform.position += myTransform.forward * speed * Time.deltaTime;
        }
        UpdateMovement();
    }

    void OnTriggerEnter(Collider collider)
    {
        // This is not gated on ownership, so every client where the trigger fires runs the
        // imprison and destroy steps.
        if(collider.gameObject != myControl.gameObject)
        {
            GameObject target = collider.gameObject;
            
            PlayerControl tPlayer = target.GetComponent<PlayerControl>();
            if(tPlayer!=null)
            {
                tPlayer.DoRingPrison();
            }

            // DontRequireReceiver stops SendMessage from logging an error when no component
            // handles MyDestroy.
            SendMessage("MyDestroy", SendMessageOptions.DontRequireReceiver);
        }
    }
}
