using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class ShuffleBag : MonoBehaviour
{
	public UnityScript.Lang.Array data = new UnityScript.Lang.Array();
	public int cursor = (int)(int)-1;
	
	/// <summary>
	/// Pushes num copies of item, and a num of 0 still adds one copy. The cursor then resets so the
	/// whole bag is drawable again.
	/// </summary>
	public virtual void Add(object item, int num)
	{
		int count = (int)@num;
		if (@num == 0)
		{
			count = (int)(int)1;
		}
		int remaining = (int)@count;
		while (remaining-- != 0)
		{
			data.push((object)@item);
		}
		cursor = (int)data.length - (int)1;
	}
	
	public virtual object Next()
	{
		object index = null;
		object item = null;
		object result = (object)null;
		// When the cursor reaches 0, data[0] is the last undrawn item. The cursor resets and that
		// item is returned.
		if (((int)cursor) < (int)1)
		{
			cursor = (int)data.length - (int)1;
			result = (object)data[(int)0];
		}
		else
		{
			// The int upper bound of Random.Range is exclusive, so +1 includes cursor. The pick is
			// swapped to cursor and cursor shrinks, so each item is drawn once per pass.
			index = (object)UnityEngine.Random.Range((int)(int)0, (int)cursor + (int)1);
			item = (object)data[(int)RuntimeServices.UnboxInt32(index)];
			data[(int)RuntimeServices.UnboxInt32(index)] = (object)data[(int)cursor];
			data[(int)cursor] = (object)item;
			cursor--;
			result = (object)item;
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
