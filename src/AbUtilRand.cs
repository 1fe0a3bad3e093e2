using System.Collections.Generic;

public static class AbUtilRand
{
	// min inclusive, max exclusive (as Random.Range with ints)
	public static int RandRange(int min, int max)
	{
		if(max <= min)
		{
			return min;
		}
		return UnityEngine.Random.Range(min, max);
	}
	
	// count distinct values from min to max, both inclusive
	public static int[] RandRangeSeq(int min, int max, int count)
	{
		List<int> list_value = new List<int>();
		for(int i = min; i <= max; i++)
		{
			list_value.Add(i);
		}
		int[] result = new int[System.Math.Min(count, list_value.Count)];
		for(int i = 0; i < result.Length; i++)
		{
			int rand = RandRange(0, list_value.Count);
			result[i] = list_value[rand];
			list_value.RemoveAt(rand);
		}
		return result;
	}
	
	// a value from min to max, both inclusive, other than avoid while another value exists
	public static int RandRangeAndAvoid(int min, int max, int avoid)
	{
		if(max <= min || avoid < min || avoid > max)
		{
			return RandRange(min, max + 1);
		}
		int rand = RandRange(min, max);
		return rand >= avoid ? rand + 1 : rand;
	}
}
