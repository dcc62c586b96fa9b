/*
 * Contract for a component that reports whether it has data, and that data under a name.
 */
using UnityEngine;

public interface ComponentSerializer
{
	bool HasData ();
	string GetDataName ();
	object GetData ();
}
