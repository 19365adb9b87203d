/*
 * Each frame places this object at toBeFollowed's position shifted 6 units back on z, and leaves
 * it where it is while that reference is null.
 */
using UnityEngine;

[System.Serializable]
public class follow : MonoBehaviour
{
    public GameObject toBeFollowed;
    
    public follow()
    {
    }
    
    public virtual void Start()
    {
    
    }
    
    public virtual void Update()
    {
        if(toBeFollowed != null)
            gameObject.transform.position = toBeFollowed.transform.position + new Vector3(0,0,-6);
    }
    
    public virtual void Main()
    {
    }
}
