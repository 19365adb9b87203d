/*
 * Hands out stored items in random order without repeats within a pass, by swapping each pick
 * behind a shrinking cursor.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ShuffleBag : MonoBehaviour
{
	public UnityScript.Lang.Array data = new UnityScript.Lang.Array();
	public int cursor = -1;
	
	public virtual void Add(object item, int num)
	{
		int count = num;
		// A num of 0 still adds one copy, and every Add resets the cursor so all items are back in
		// play.
		if (num == 0)
		{
			count = 1;
		}
		int remaining = count;
		while (remaining-- != 0)
		{
			data.push(item);
		}
		cursor = data.length - 1;
	}
	
	public virtual object Next()
	{
		int index = 0;
		object item = null;
		object result = null;
		// When only slot 0 is left, it is returned and the cursor resets to the end, starting a
		// new pass.
		if (cursor < 1)
		{
			cursor = data.length - 1;
			result = data[0];
		}
		else
		{
			// The item is picked from 0 to cursor inclusive and swapped into the cursor slot, and
			// the cursor then shrinks, so it cannot be drawn again this pass.
			index = UnityEngine.Random.Range(0, cursor + 1);
			item = data[index];
			data[index] = data[cursor];
			data[cursor] = item;
			cursor--;
			result = item;
		}
		return result;
	}
	
	public virtual void Clear()
	{
		data.Clear();
	}
	
	public void Main()
	{
	}
}
