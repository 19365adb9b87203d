using UnityEngine;

//Spins the object
//Attach to a smoke explosion for aesthetic

[System.Serializable]
public class rotate : MonoBehaviour
{
    public rotate()
    {
    }
    
    public virtual void Start()
    {
    
    }
    
    public virtual void Update()
    {
        // Turns 100 degrees per second clockwise about z, independent of frame rate.
        gameObject.transform.Rotate(Vector3.forward * -1, Time.deltaTime * 100);
    }
    
    public virtual void Main()
    {
    }
}
