/*
 * Forwards trigger contacts with Terrain-tagged colliders to the parent object as
 * OverlappingTerrainDetected, passing the touched object; a parent without that handler is
 * allowed.
 */
using System;
using UnityEngine;

[System.Serializable]
public class OverlappingSurfacesChecker : MonoBehaviour
{
    public OverlappingSurfacesChecker()
    {
    }
    
    public virtual void Start()
    {
    }
    
    public virtual void Update()
    {
    }
    
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Terrain"))
        transform.parent.SendMessage("OverlappingTerrainDetected", other.gameObject, SendMessageOptions.DontRequireReceiver);
    }
    
    public virtual void Main()
    {
    }
}
