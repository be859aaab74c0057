/*
 * Shuffles an int array in place by Fisher-Yates swaps and returns that same array.
 */
using UnityEngine;

public class ArrayFunctions : MonoBehaviour 
{
	public static int[] RandomizeIntArray(int[] arr)
	{
	for (int i = arr.Length - 1; i > 0; i--)
		{
			// The integer Range excludes its upper bound, so j runs from 0 to i inclusive.
			int j = Random.Range(0,i + 1);
			int tmp = arr[i];
			arr[i] = arr[j];
			arr[j] = tmp;
		
		}
		return arr;
	}
}
