/*
 * Draws items in random order so that each slot comes out once per cycle before the bag refills.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShuffleBag<T>
{
	private List<T> types;

	private int cursorMax;
	private int cursorCurrent;

	public ShuffleBag(int _size = 20)
	{
		types = new List<T>(_size);
	}

	public ShuffleBag(T[] _array)
	{
		types = new List<T>(_array);
		shuffleAll();
	}

	public void shuffleAll()
	{
		T[] array = ArrayTools.shuffleArray(types.ToArray());
		types = new List<T>(array);
		ResetCursor();
	}

	public void Add(T _object, int _quantity)
	{
		for(int i = 0; i < _quantity; i ++)
			types.Add(_object);
		ResetCursor();
	}
	
	private void ResetCursor()
	{
		cursorMax = types.Count - 1;
		cursorCurrent = cursorMax;
	}

	public T getNext()
	{
		// Slot 0 is the last one left in a cycle and is returned as the cursor resets, so the bag
		// needs at least one item. With three items, draws pick from slots 0..1, then slot 0, then
		// the leftover in slot 0.
		if(cursorCurrent < 1)
		{
			ResetCursor();
			return(types[0]);
		}

		int randomIndex = UnityEngine.Random.Range(0, cursorCurrent);

		T output = types[randomIndex];
		types[randomIndex] = types[cursorCurrent];
		types[cursorCurrent] = output;

		cursorCurrent --;

		return(output);
	}
}
