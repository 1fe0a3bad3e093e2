/*
 * Drives an area explosion skill for its player. OnEnable starts Init, which waits one frame,
 * hides the explosion particles, takes myControl from a child BaseSkill and, if the player has no
 * armor, gives breakable armor worth 3. Update does nothing until Init has finished. When
 * SpecialDoDamage reaches 2, it shows the particles on every client. On the owning client it also
 * collects enemies within radius on the XZ plane, damages and knocks them back through
 * ExplodeTarget, and removes the armor it added if that armor is still there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TaroExplode : MonoBehaviour 
{
    private PlayerControl myControl;
    public SpecialFx hitFx;
    public float radius = 3f;
    public float explodeForceMultiply = 3f;
    
    public GameObject explodeObject;
    
    private ParticleEmitter[] list_particle;
    private List<PlayerControl> list_target;
    private Vector3 explodePos;
    private bool isExplode;
    private bool isInit;

    /// <summary>
    /// True only while this component owns armor it added in Init, so Update never removes armor
    /// that came from somewhere else.
    /// </summary>
    private bool isSetArmor;
    
    private BaseSkill baseSkill;
    
    void OnEnable()
    {
        isInit = false;
        StartCoroutine(Init());
    }
    
    private IEnumerator Init()
    {
        // Because of this one-frame wait, all setup, including the myControl lookup, happens a
        // frame after enabling; isInit keeps Update idle until then.
        yield return null;
    
        baseSkill = GetComponent<BaseSkill>();

        isInit = true;

        isExplode = false;
        list_target = new List<PlayerControl>();

        list_particle = explodeObject.GetComponentsInChildren<ParticleEmitter>();

        foreach(ParticleEmitter particle in list_particle)
        {
            particle.gameObject.SetActive(false);
        }
        
        myControl = GetComponentInChildren<BaseSkill>().myControl;

        explodePos = myControl.myTransform.position;
        
        isSetArmor = false;

        if(myControl.armor.armorValue<=0)
        {
            isSetArmor = true;
            PlayerArmor tPlayerArmor = new PlayerArmor();
            tPlayerArmor.type = PlayerArmor.PlayerArmorType.BREAKABLE;
            tPlayerArmor.armorValue = 3;
            myControl.DoSetArmor(tPlayerArmor);
        }
    }
        
    void Update()
    {
        if(!isInit)
        {
            return;
        }
        // isExplode makes the burst fire once per enable, and Init resets it.
        if(!isExplode)
        {
            if(myControl.animator.GetFloat("SpecialDoDamage")>=2f)
            {
                isExplode = true;

                foreach(ParticleEmitter particle in list_particle)
                {
                    particle.gameObject.SetActive(true);
                }

                if(myControl.photonView.isMine)
                {
                    List<PlayerControl> list_enemy = myControl.GetOtherTeamPlayer();
                    
                    foreach(PlayerControl playerControl in list_enemy)
                    {
                        // Height is dropped, so only horizontal distance counts. Example: radius 3
                        // gives a limit of 9, and an enemy offset by (2, 5, 2) has a squared
                        // distance of 4 + 4 = 8, so it is hit.
                        Vector3 distance = myControl.myTransform.position - playerControl.myTransform.position;
                        distance.y = 0;
                        float sqrMagnitude = Vector3.SqrMagnitude(distance);

                        Debug.Log(sqrMagnitude);
                        
                        if(sqrMagnitude <=  radius * radius)
                        {
                            list_target.Add(playerControl);
                        }
                    }
                    
                    explodePos = myControl.myTransform.position;
                    
                    // StartCoroutine runs ExplodeTarget up to its first yield straight away, so
                    // all damage is applied this frame, before the armor check below.
                    StartCoroutine(ExplodeTarget());
                    
                    // Armor is cleared only if it was added here and is still a positive breakable
                    // armor; if it has already broken, the flag stays set.
                    if(isSetArmor && myControl.armor.armorValue>0 && myControl.armor.type == PlayerArmor.PlayerArmorType.BREAKABLE)
                    {
                        isSetArmor = false;
                        PlayerArmor tPlayerArmor = new PlayerArmor();
                        tPlayerArmor.type = PlayerArmor.PlayerArmorType.BREAKABLE;
                        tPlayerArmor.ClearArmor();
                        myControl.DoSetArmor(tPlayerArmor);
                    }
                }    
            }
        }
    }
    
    private IEnumerator ExplodeTarget()
    {
        Debug.Log("explode");
        foreach(PlayerControl playerControl in list_target)
        {
            // The direction from caster to target is normalized, its y is replaced by 1.1, and
            // then it is scaled. For example, (1,0,0) with a multiplier of 3 becomes (3, 3.3, 0).
            Vector3 to = Vector3.Normalize(playerControl.myTransform.position - myControl.myTransform.position);
            to = to.normalized;
            to.y = 1.1f;
            to *= explodeForceMultiply;
            myControl.DoDamage(playerControl.photonView,baseSkill.Damage,to ,3);
        }   
        
        // Hit effects are spawned one target at a time, and each waits for its Spawn coroutine to
        // finish before FollowTarget is attached.
        foreach(PlayerControl playerControl in list_target)
        {
            hitFx.spawnTarget = playerControl.myTransform;
            yield return (StartCoroutine(hitFx.Spawn(null)));
            // instance is read after the wait, so it refers to the effect spawned for this target.
            FollowTarget ft= hitFx.instance.GetComponent<FollowTarget>();
            if(ft!=null)
            {
                ft.SetTarget(hitFx.spawnTarget);
            }
        }
    }
}
