/*
 * Counts kills of three character indices and reports the quest done when every counter meets its
 * goal. OnCharDie bumps the matching counter, OnGUI draws cur/goal boxes, and AllQuestClear
 * combines the three success checks.
 */
using UnityEngine;

[System.Serializable]
public class RequestAmount
{
	/// <summary>
	/// Not serialized, so it starts at 0 on each load.
	/// </summary>
	[System.NonSerialized] public int		cur;
	public int								goal = -1;
	
	public bool success
	{
		get{
			bool result = false;
			// A negative goal, the default -1, means no requirement and succeeds at once; goal 3
			// needs cur of 3 or more.
			if(goal < 0 || cur >= goal)
			{
				result = true;
			}
			return result;
		}
	}
}

public class QuestManager : MonoBehaviour {
	
	public RequestAmount	baltonToKill;
	public RequestAmount 	eleckingToKill;
	public RequestAmount 	aceKillerToKill;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{
		GUI.Box(new Rect(0, 50, 100, 30), baltonToKill.cur + "/" + baltonToKill.goal);
		GUI.Box(new Rect(0, 100, 100, 30), eleckingToKill.cur + "/" + eleckingToKill.goal);
		GUI.Box(new Rect(0, 150, 100, 30), aceKillerToKill.cur + "/" + aceKillerToKill.goal);
	}
	
	void OnCharDie(int charIndex)
	{
		if(charIndex == 7)
		{
			baltonToKill.cur++;
		}
		if(charIndex == 8)
		{
			eleckingToKill.cur++;
		}
		if(charIndex == 9)
		{
			aceKillerToKill.cur++;
		}
	}
	
	public bool AllQuestClear()
	{
		return (	baltonToKill.success && 
					eleckingToKill.success &&
					aceKillerToKill.success);
	}
}
