/*
 * Contract for an object that takes hold of rigidbodies and lists the ones it holds.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IHoldObject
{
	bool       Hold( Rigidbody held );
	IEnumerable<Rigidbody> Held { get; }
}
