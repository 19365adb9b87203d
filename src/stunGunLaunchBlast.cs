/*
 * Launch flash that plays its animation on start and destroys its own object when HasFinished is
 * called.
 */
using UnityEngine;

[System.Serializable]
public class stunGunLaunchBlast : MonoBehaviour
{
    public virtual void Start()
    {
        animation.Play("stunGunLaunchBlast");
    }

    public virtual void HasFinished()
    {
        Destroy(gameObject);
    }

    public stunGunLaunchBlast()
    {
    }
}
