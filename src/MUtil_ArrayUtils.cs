/*
 * Builds a new array holding the array's elements, then the list's, in order.
 */
using UnityEngine;
using System.Collections.Generic;

public class MUtil_ArrayUtils<T> 
{
	public static T[] combineArrays (T[] a, List<T> b)
	{
		T[] array = new T[a.Length + b.Count];
		a.CopyTo (array, 0);
		b.CopyTo (array, a.Length);
		return array;
	}
}
