/*
 * Builds the scene's geometry: a background, a start region, randomly placed and rotated terrain
 * patches, and a goal made of three stacked cylinders. Each surface builder first makes a
 * rectangle through Helpers and stores it in the shared surface field. It then calls
 * AddSurfaceController, which attaches a SurfaceController to that field's object, configured from
 * settings.surfaces at the given index. Settings, Director and Helpers are read from this same
 * GameObject in Awake, so they must be on it before any Create call.
 */
using System;
using UnityEngine;

[Serializable]
public class WorldBuilder : MonoBehaviour
{
	private Settings settings;

	private Director director;

	private Helpers helpers;

	/// <summary>
	/// Most recently built rectangle; AddSurfaceController acts on whatever this holds, so each
	/// builder assigns it first.
	/// </summary>
	private GameObject surface;

	public WorldBuilder()
	{
	}

	public virtual void Awake()
	{
		settings = (Settings)gameObject.GetComponent(typeof(Settings));
		director = (Director)gameObject.GetComponent(typeof(Director));
		helpers = (Helpers)gameObject.GetComponent(typeof(Helpers));
	}

	/// <summary>
	/// Places a rectangle of the given size at the origin at z = depth; surfaceTypeIndex must be a
	/// valid index into settings.surfaces.
	/// </summary>
	public virtual void CreateBackground(int surfaceTypeIndex, float width, float height, int depth)
	{
		surface = helpers.CreateRectangle("background", width, height, true);
		surface.transform.position = new Vector3(0f, 0f, (float)depth);
		// A new Material per call lets each surface take its own color without recoloring others
		// that share the shader.
		surface.renderer.material = new Material(Shader.Find("SurfaceShader"));
		surface.renderer.material.color = settings.surfaces[surfaceTypeIndex].color;
		surface.tag = "Background";
		AddSurfaceController(surfaceTypeIndex);
	}

	/// <summary>
	/// Returns the rectangle so the caller can keep it, since the surface field is overwritten by
	/// the next build.
	/// </summary>
	public virtual GameObject CreateStartRegion(int surfaceTypeIndex, float positionX, float positionY, float width, float height, int depth)
	{
		surface = helpers.CreateRectangle("start region", width, height, true);
		surface.transform.position = new Vector3(positionX, positionY, (float)depth);
		surface.renderer.material = new Material(Shader.Find("SurfaceShader"));
		surface.renderer.material.color = settings.surfaces[surfaceTypeIndex].color;
		surface.tag = "StartRegion";
		SurfaceController surfaceController = AddSurfaceController(surfaceTypeIndex);
		// Only the start region turns useTerrainSplats off.
		surfaceController.useTerrainSplats = false;
		// The component is added by name and then fetched by type; scaleFactor must be set before
		// UndoScaling runs so the call uses 16.
		surface.AddComponent("UndoTextureScaling");
		UndoTextureScaling undoTextureScaling = (UndoTextureScaling)surface.GetComponent(typeof(UndoTextureScaling));
		undoTextureScaling.scaleFactor = 16;
		undoTextureScaling.UndoScaling();
		return surface;
	}

	/// <summary>
	/// Picks a random square side in [sizeMin, sizeMax] and offsets it from the focus by up to half
	/// the spread each way, e.g. focusX 10 with spreadWidth 4 lands x in [8, 12]. Unlike the
	/// background and start region, no material is assigned here.
	/// </summary>
	public virtual void CreateSurface(int surfaceTypeIndex, float focusX, float focusY, float spreadWidth, float spreadHeight, float sizeMin, float sizeMax, int depth)
	{
		float size = UnityEngine.Random.Range(sizeMin, sizeMax);
		surface = helpers.CreateRectangle("terrain " + settings.surfaces[surfaceTypeIndex].name, size, size, true);
		surface.transform.position = new Vector3(focusX + UnityEngine.Random.Range(-0.5f * spreadWidth, 0.5f * spreadWidth), focusY + UnityEngine.Random.Range(-0.5f * spreadHeight, 0.5f * spreadHeight), (float)depth);
		// Random spin of 0 to 360 degrees about z, so patches do not line up.
		surface.transform.Rotate(0, 0, UnityEngine.Random.value * 360, Space.Self);
		SurfaceController surfaceController = AddSurfaceController(surfaceTypeIndex);
		surface.tag = "Terrain";
	}

	/// <summary>
	/// The three cylinders are children of an empty goal object and sit at local y 0, -1 and -2.
	/// Each gets its x and z scale from its sizeCircle setting, with y then forced to 1. Turning
	/// the parent 90 degrees about Vector3.left maps local -y to world +z, so circles 2 and 3 lie 1
	/// and 2 units further along z than circle 1.
	/// </summary>
	public virtual void CreateGoal(float positionX, float positionY)
	{
		GameObject goal = new GameObject("goal");
		goal.tag = "Goal";
		GameObject goalCircle = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
		goalCircle.transform.parent = goal.transform;
		goalCircle.transform.localScale = new Vector3(1f, 0f, 1f) * settings.goal.sizeCircle1;
		Vector3 scale1 = goalCircle.transform.localScale;
		scale1.y = 1f;
		goalCircle.transform.localScale = scale1;
		goalCircle.tag = "Goal";
		goalCircle.name = "goal circle 1";
		GameObject goalCircle2 = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
		goalCircle2.transform.parent = goal.transform;
		goalCircle2.transform.localPosition = new Vector3(0f, -1f, 0f);
		goalCircle2.transform.localScale = new Vector3(1f, 0f, 1f) * settings.goal.sizeCircle2;
		Vector3 scale2 = goalCircle2.transform.localScale;
		scale2.y = 1f;
		goalCircle2.transform.localScale = scale2;
		goalCircle2.tag = "Goal";
		goalCircle2.name = "goal circle 2";
		GameObject goalCircle3 = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
		goalCircle3.transform.parent = goal.transform;
		goalCircle3.transform.localPosition = new Vector3(0f, -2f, 0f);
		goalCircle3.transform.localScale = new Vector3(1f, 1f, 1f) * settings.goal.sizeCircle3;
		Vector3 scale3 = goalCircle3.transform.localScale;
		scale3.y = 1f;
		goalCircle3.transform.localScale = scale3;
		goalCircle3.tag = "Goal";
		goalCircle3.name = "goal circle 3";
		goal.transform.position = new Vector3(positionX, positionY, 0f);
		goal.transform.rotation = Quaternion.AngleAxis(90f, Vector3.left);
		goalCircle.renderer.material.color = settings.goal.color1;
		goalCircle2.renderer.material.color = settings.goal.color2;
		goalCircle3.renderer.material.color = settings.goal.color3;
	}

	/// <summary>
	/// Throws if called before any builder has set surface.
	/// </summary>
	public virtual SurfaceController AddSurfaceController(int surfaceTypeIndex)
	{
		SurfaceController surfaceController = (SurfaceController)surface.AddComponent(typeof(SurfaceController));
		surfaceController.SetType(settings.surfaces[surfaceTypeIndex]);
		return surfaceController;
	}

	public virtual void Main()
	{
	}
}
