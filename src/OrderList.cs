using System.Collections.Generic;

/// <summary>
/// Keeps a permutation of 0..nList-1 that can be reordered one element at a time.
/// </summary>
public class OrderList
{
	public List<int> theList;
	public OrderList(int nList)
	{
		theList = new List<int>();
		for (int i = 0; i < nList; i++) {
			theList.Add(i);
		}
	}

	// Mixed-ing the order
	public void SetOrder(int el, int pos)
	{
		// get the box number that contains the answer
		int cur = theList.FindIndex((int e) => {return e == el;});

		// Move the answer to the given position
		theList.RemoveAt(cur);
		// pos counts after the removal; el must be present, or cur is -1 and RemoveAt throws.
		theList.Insert(pos, el);
	}

	public void PrintOrderList()
	{
		System.Console.WriteLine("List in order:");
		foreach (int item in theList) {
			System.Console.WriteLine("\t" + item.ToString());
		}
	}
}
