using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Searches of an object's hierarchy and sums of vectors used by the robot's and the level's
/// scripts.
/// </summary>
public static class GameObjectExtensions
{
	/// <summary>
	/// The components of type T on the object and all its descendants, depth first, that pass the
	/// filter (all of them without one).
	/// </summary>
	public static IEnumerable<T> FindComponentsInDescendents<T>(this GameObject gameObject, Func<T, bool> filter = null)
	{
		return gameObject.transform.FindComponentsInDescendents(filter);
	}

	/// <summary>
	/// The components of type T on the component's object and all its descendants, depth first,
	/// that pass the filter (all of them without one).
	/// </summary>
	public static IEnumerable<T> FindComponentsInDescendents<T>(this Component component, Func<T, bool> filter = null)
	{
		Transform transform = component.transform;
		foreach (T found in transform.GetComponents<T>()) {
			if (filter == null || filter(found)) {
				yield return found;
			}
		}
		for (int i = 0; i < transform.childCount; i++) {
			foreach (T found in transform.GetChild(i).FindComponentsInDescendents(filter)) {
				yield return found;
			}
		}
	}

	/// <summary>
	/// The first component of type T on the component's object or its descendants, or null.
	/// </summary>
	public static T FindComponentInDescendents<T>(this Component component)
	{
		return component.FindComponentsInDescendents<T>().FirstOrDefault();
	}

	/// <summary>
	/// World bounds enclosing every collider of the object and its descendants; without colliders,
	/// empty bounds at the object's position.
	/// </summary>
	public static Bounds CalculateBounds(this GameObject gameObject)
	{
		return gameObject.transform.CalculateBounds();
	}

	/// <summary>
	/// World bounds enclosing every collider of the component's object and its descendants;
	/// without colliders, empty bounds at the object's position.
	/// </summary>
	public static Bounds CalculateBounds(this Component component)
	{
		Collider[] colliders = component.FindComponentsInDescendents<Collider>().ToArray();
		if (colliders.Length == 0) {
			return new Bounds(component.transform.position, Vector3.zero);
		}
		Bounds bounds = colliders[0].bounds;
		foreach (Collider collider in colliders.Skip(1)) {
			bounds.Encapsulate(collider.bounds);
		}
		return bounds;
	}

	/// <summary>
	/// The average of the vectors that the selector gives for the items.
	/// </summary>
	public static Vector3 Average3<T>(this IEnumerable<T> items, Func<T, Vector3> selector)
	{
		Vector3 sum = Vector3.zero;
		int count = 0;
		foreach (T item in items) {
			sum += selector(item);
			count++;
		}
		return sum / count;
	}
}
