/*
 * TestWithJson exposes one serialized int through the test property; TestSave has empty callbacks.
 */
using UnityEngine;

[System.Serializable]
public class TestWithJson
{
    public int test2;
    public int test{
        get{
            return test2;
        }
        set{
            test2 = value;
        }
    }
}

public class TestSave : MonoBehaviour 
{
	void Start () 
	{
	}
	
	void Update () 
	{
	}
}
