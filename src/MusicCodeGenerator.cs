/*
 * Builds and checks text codes made of the fixed startString prefix followed by an eight-digit
 * number whose first and last digits add up to digitSum. CreateCode appends a Cipher number to the
 * prefix. CheckCode strips the prefix and hands the rest to Decipher, which looks only at the
 * first and last characters, so the middle digits are free.
 */
using UnityEngine;
using System;



public class MusicCodeGenerator : MonoBehaviour 
{
	private static int digitSum = 7;
	
	private static string startString = "HARD PLASTIC - ";
	
	void Start () 
	{
	}
	
	public static string CreateCode()
	{
		string code = MusicCodeGenerator.startString + MusicCodeGenerator.Cipher(digitSum, 8).ToString();
		
		return code;
	}
	
	// create random strings (number) with sum n and length l
	private static int Cipher(int sum, int length)
	{
		// The exclusive upper bound gives a first digit of 1 to 6, so the last digit, 7 minus it,
		// also stays a single digit from 1 to 6; for example, a first digit of 2 gives a last
		// digit of 5.
		int digItOne = UnityEngine.Random.Range(1, 7);
		string n = digItOne.ToString();
		
		int i;
		// Runs length−2 times, so with length 8 it adds six middle digits from 1 to 8, and none of
		// them is 0.
		for(i = 1; i < length-1; i++)
		{
			int d = UnityEngine.Random.Range(1, 9);
			n += d.ToString();
		}
		
		n += (sum-digItOne).ToString();
		Debug.Log("CreateNumberString : "+n);
		
		return System.Convert.ToInt32(n);
	}

	private static bool Decipher(int sum, string n)
	{
		char[] nums = n.ToCharArray();
		
		int startDigit = System.Convert.ToInt32(nums[0].ToString());
		
		int endDigit = System.Convert.ToInt32(nums[nums.Length-1].ToString());
		
		Debug.Log("sum "+sum + " string " +n + " startDigit "+startDigit + " endDigit "+endDigit);
		
		// For example, "3518274" passes because 3+4 is 7. An empty string throws when nums[0] is
		// read.
		if(startDigit+endDigit == sum)
			return true;
		else
			return false;
	}
	
	// public static method to check String
	public static bool CheckCode(string _code)
	{
		Debug.Log("Check code : "+_code);
		if(_code.StartsWith(MusicCodeGenerator.startString))
		{
			Debug.Log("startString.Substring(startString.Length) : "+_code.Substring(MusicCodeGenerator.startString.Length));
			string _code_trunc = _code.Substring(MusicCodeGenerator.startString.Length);
			return MusicCodeGenerator.Decipher(digitSum, _code_trunc);
		}
		else
			return false;
	}
}
