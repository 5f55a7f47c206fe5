/*
 * Shuffles an array in place with the Fisher-Yates method, and picks a random element by shuffling
 * and taking the first.
 */
using System;
using UnityEngine;

public static class ArrayTools
{
	// shuffles the contents of the given array in place
	public static T[] shuffleArray<T>(T[] _array) {
		for(var i =_array.Length; i > 1; i--) {
			var j = UnityEngine.Random.Range(0,i);
			var tmp = _array[j];
			_array[j] = _array[i-1];
			_array[i-1] = tmp;
		}
		return _array;
	}
	
	public static T getRandomFromArray<T>(T[] _array) {
		if(_array == null || _array.Length < 1) {
			return default(T);
		}
		// The caller's array is reordered as a side effect.
		var shuffledArray = shuffleArray(_array);
		return shuffledArray[0];
	}
}
