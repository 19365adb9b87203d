/*
 * Plays the launch blast animation once started, then removes its object when HasFinished is
 * called.
 */
using UnityEngine;

[System.Serializable]
public class missileLaunchBlast : MonoBehaviour
{

    public missileLaunchBlast()
    {
    }
    
    public virtual void Start()
    {
        animation.Play("missileLaunchBlast");
    }
    
    public virtual void HasFinished()
    {
        Destroy(gameObject);
    }

    public virtual void Main()
    {
    }
}
