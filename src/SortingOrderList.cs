/*
 * Defines a list type that inherits ArrayList unchanged, so it holds untyped objects.
 */
using UnityEngine;
using System.Collections;

public class SortingOrderList : ArrayList {

	/// <summary>
	/// Starts as an empty list with ArrayList's default capacity.
	/// </summary>
	public SortingOrderList()
	{
	}
}
