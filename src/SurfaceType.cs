/*
 * Lists the five serializable surface kinds, ending with none.
 */
using System;

[Serializable]
public enum SurfaceType
{
	neutral,
	slow,
	speed,
	slide,
	none
}
