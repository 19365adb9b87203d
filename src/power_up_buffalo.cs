/*
 * Makes the player heavier, stronger and wider, and scales the surface grip and resistance on
 * every terrain change.
 */
using UnityEngine;


[System.Serializable]
public class power_up_buffalo : AlwaysOnSpeedMod {
	
	public float gripFactor;
	public float resistanceFactor;
	
	public power_up_buffalo () {
		gripFactor = 0.00001f;
		resistanceFactor = 0.15f;
	}

    public override void Awake () {
        base.Awake();
    }

	public virtual void Start () {
	
	
		playerController.mass = 1.8f;        
		playerController.engineForce = 900000;
		foreach (Transform childTransform in gameObject.transform) {
			if (childTransform.gameObject.tag == "PlayerCore") {
				Vector3 scale = childTransform.localScale;
				// y is left unchanged, so PlayerCore children grow 1.5 times in x and z only.
				scale.z = scale.z * 1.5f;
				scale.x = scale.x * 1.5f;
				childTransform.localScale = scale;
			}	
		}
		
		
	}
	
	public virtual void TerrainChange(SurfaceType type) {
		
		if (type != SurfaceType.slide) {
			playerController.pendingGrip = playerController.pendingGrip * gripFactor;
			playerController.pendingResistance = playerController.pendingResistance * resistanceFactor;	
		} else {
			// On slide surfaces grip is cut by twice the factor (0.00002 instead of 0.00001).
			// Resistance gets the same 0.15 in both branches, so a pending resistance of 10
			// becomes 1.5.
			playerController.pendingGrip = playerController.pendingGrip * (gripFactor * 2);
			playerController.pendingResistance = playerController.pendingResistance * resistanceFactor;	
		}
		
		
	
	}
	
}
