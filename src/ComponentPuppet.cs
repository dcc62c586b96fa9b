/*
 * Contract for a component that receives named data and applies it.
 */
using UnityEngine;

public interface ComponentPuppet
{
	string GetDataName();
	void PutData(object data);
}
