/*
 * Plays the missile blast animation on start and destroys its own object when HasFinished is
 * called.
 */
using UnityEngine;

[System.Serializable]
public class missileBlastBehaviour : MonoBehaviour
{
    public missileBlastBehaviour()
    {
    }
    
    public virtual void Start()
    {
    animation.Play("missileBlastAnim");
    }
    
    public virtual void HasFinished()
    {
        Destroy(gameObject);
    }
    
    public virtual void Main()
    {
    }
}
