/*
 * Gives a terrain object its surface kind and finds which other terrains overlap it. SetType
 * copies a Surface template's values and gives the renderer a new material in the template color.
 * GetOverlappingSurfaces runs as a coroutine: it empties the list and runs GhostCheck, which
 * places an invisible trigger copy of the object for one physics step. It then sends the list,
 * filled through OverlappingTerrainDetected, back to the caller as a ProcessOverlappingSurfaces
 * message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SurfaceController : MonoBehaviour
{
	public SurfaceType type;
	public float resistance = 0;
	public float grip = 0;
	public Surface template = null;
	public bool useTerrainSplats = false;
	public System.Collections.ArrayList overlappingSurfaces = null;
	private Settings settings = null;
	private Helpers helpers = null;
	
	public void Awake()
	{
		// Settings and Helpers are taken from this same object, not from Base.
		settings = (Settings)gameObject.GetComponent(typeof(Settings));
		helpers = (Helpers)gameObject.GetComponent(typeof(Helpers));
	}
	
	public void Start()
	{
	}
	
	public virtual void SetType(Surface surface)
	{
		type = surface.name;
		resistance = surface.resistance;
		grip = surface.grip;
		template = surface;
		// Each call creates its own material, so tinting this surface leaves others unchanged.
		gameObject.renderer.material = new Material(UnityEngine.Shader.Find("SurfaceShader"));
		gameObject.renderer.material.color = surface.color;
		gameObject.name = "terrain " + surface.name;
	}
	
	public IEnumerator GetOverlappingSurfaces(UnityEngine.Component callingComponent)
	{
		if (overlappingSurfaces == null)
		{
			overlappingSurfaces = new System.Collections.ArrayList();
		}
		overlappingSurfaces.Clear();
		// Waits for the ghost check to end so the list is complete before it is sent.
		yield return StartCoroutine_Auto(GhostCheck());
        SendBackOverlappingSurfaces(callingComponent);
	}
	
	public IEnumerator GhostCheck()
	{
		// The copy is kinematic with a trigger collider, so it can register overlaps without being
		// pushed by physics.
		GameObject checker = (GameObject)UnityEngine.Object.Instantiate(gameObject, transform.position, transform.rotation);
		checker.AddComponent(typeof(OverlappingSurfacesChecker));
		checker.AddComponent(typeof(Rigidbody));
		checker.renderer.enabled = false;
		checker.rigidbody.isKinematic = true;
		checker.collider.isTrigger = true;
		checker.transform.rotation = gameObject.transform.rotation;
		checker.transform.position = gameObject.transform.TransformPoint(new Vector3(0, 0, 0));
		checker.transform.parent = transform;
		// One fixed update gives physics a step to report overlaps before the copy is destroyed.
		yield return new WaitForFixedUpdate();
		UnityEngine.Object.Destroy(checker);
	}
	
	public virtual void OverlappingTerrainDetected(GameObject terrain)
	{
		if (overlappingSurfaces == null)
		{
			overlappingSurfaces = new System.Collections.ArrayList();
		}
		overlappingSurfaces.Add(terrain);
	}
	
	public virtual void SendBackOverlappingSurfaces(UnityEngine.Component callingComponent)
	{
		UnityScript.Lang.Array array = new UnityScript.Lang.Array();
		array.push(this.gameObject);
		// The message payload is this surface object followed by the overlap list; the caller
		// needs a ProcessOverlappingSurfaces method to receive it.
		array.push(overlappingSurfaces);
		callingComponent.SendMessage("ProcessOverlappingSurfaces", array);
	}
	
	public void Main()
	{
	}
}
