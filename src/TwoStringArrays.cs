/*
 * Pairs two string arrays; the constructor stores the given references as-is.
 */
using System;

[System.Serializable]
public class TwoStringArrays
{
	public string[] array1;
	public string[] array2;
	
	public TwoStringArrays(string[] arr1, string[] arr2)
	{
		array1 = arr1;
		array2 = arr2;
	}
}
