/*
 * Draws a solid, non-rotating circle around the player in the player's colour, at 60% opacity.
 * Update sets its radius each frame from radiusCoefficient, which some other code supplies, so the
 * halo grows or shrinks as that value changes. The circle component is added in Start, after Awake
 * has found the helpers and the player controller. CleanUp removes the circle and then this
 * component.
 */
using System;
using UnityEngine;

[Serializable]
public class AboutToWinHalo : MonoBehaviour
{
	public float maxRadius;
	public float minRadius;
	public float thickness;
	/// <summary>
	/// Passed to helpers.GetCoefficient with the range 0 to 1, together with minRadius and
	/// maxRadius.
	/// </summary>
	public float radiusCoefficient;
	public SurroundWithDottedCircle circleScript;
	public Helpers helpers;
	public PlayerController pc;

	public AboutToWinHalo()
	{
		maxRadius = 2.9f;
		minRadius = 2.4f;
		thickness = 2.2f;
	}

	public virtual void Awake()
	{
		helpers = (Helpers)GameObject.Find("Base").GetComponent(typeof(Helpers));
		pc = (PlayerController)gameObject.GetComponent(typeof(PlayerController));
	}

	public virtual void Start()
	{
		// This runs in Start rather than Awake because the colour below reads pc, which Awake
		// sets.
		circleScript = (SurroundWithDottedCircle)gameObject.AddComponent(typeof(SurroundWithDottedCircle));
		circleScript.baseRotateSpeed = 0;
		circleScript.circleThickness = thickness;
		circleScript.col = new Color(pc.playerTemplate.color.r, pc.playerTemplate.color.g, pc.playerTemplate.color.b, 0.6f);
		circleScript.dotted = false;
		// Init is called only after every setting above has been assigned.
		circleScript.Init();
	}

	public virtual void Update()
	{
		circleScript.radius = helpers.GetCoefficient(radiusCoefficient, 0, 1, minRadius, maxRadius);
	}

	public virtual void CleanUp()
	{
		if (circleScript != null)
			circleScript.CleanUp();
		// Destroys only this component, not the game object.
		UnityEngine.Object.Destroy(this);
	}
}
