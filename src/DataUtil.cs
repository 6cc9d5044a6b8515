/*
 * Picks uniformly random enum values, list elements or list indices through
 * UnityEngine.Random.Range, whose integer overload excludes its maximum, so each result is a valid
 * index.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
public class DataUtil {
	/* Gets a random element from an enum
	 * */
	public static T GetRandomElementFromEnum<T> () {
		T[] randomTypes = (T[]) Enum.GetValues(typeof(T));
		return randomTypes[UnityEngine.Random.Range(0, randomTypes.Length)];
	}
	
	public static T GetRandomElement<T>(IList<T> container) {
		return container[UnityEngine.Random.Range(0, container.Count)];
	}
	
	public static int GetRandomIndex<T>(IList<T> container) {
		return UnityEngine.Random.Range(0, container.Count);
	}
}
