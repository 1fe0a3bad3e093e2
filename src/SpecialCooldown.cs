/*
 * Each frame, fills fillSprite with the local player's cooldown fraction for skill 0 and tints it
 * white when the skill is ready and gray otherwise.
 */
using UnityEngine;

public class SpecialCooldown : MonoBehaviour 
{
	public UISprite fillSprite;

	PlayerControl localPlayer;
	
	void Start () 
	{
		localPlayer = GameManager.localPlayer.GetComponent<PlayerControl>();
	}
	
	void Update () 
	{
		fillSprite.fillAmount = localPlayer.GetSkillCooldownPercent(0);
		if(localPlayer.IsSkillReady(0))
		{
			fillSprite.color = Color.white;
		}else{
			fillSprite.color = Color.gray;
		}
	}
}
