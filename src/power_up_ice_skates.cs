using UnityEngine;


[System.Serializable]
public class power_up_ice_skates : AlwaysOnSpeedMod
{
    // specific to power_up_ice_skates
    private float gripIncreaseFactor;

    public power_up_ice_skates()
    {
        gripIncreaseFactor = 1.35f;
    }

    public override void Awake()
    {
        base.Awake();   // have to explicitly call both of these to get the inherited stuff in the alwaysOnType scripts
    }

    /// <summary>
    /// Grip is raised only on slide ground. It multiplies pendingGrip, so with a factor of 1.35 a
    /// grip of 1.0 becomes 1.35.
    /// </summary>
    public virtual void TerrainChange(SurfaceType type)
    {
        if(type == SurfaceType.slide)
        {
            playerController.pendingGrip = playerController.pendingGrip * gripIncreaseFactor;
            AddCircle();
        } else
        {
            // The null check avoids removing a circle that was never added.
            if(circleScript != null)
               RemoveCircle();
        } 
    }
}
