using UnityEngine;
using System.Collections;

// Sort logic implemented separately
public class SapxepHinh : IComparer
{
	// If you want to implement a comparer it must implement
	// the Compare method of the IComparer interface
	int IComparer.Compare(object x, object y)
	{
		// Sorts sprites by name. Both arguments must be UISprite, otherwise this throws.
		return (x as UISprite).name.CompareTo((y as UISprite).name);
	}
}
