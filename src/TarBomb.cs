/*
 * Projectile that moves forward along its own axis at speed units per second each frame and passes
 * itself to Helpers for out-of-bounds destruction.
 */
using UnityEngine;

[System.Serializable]
public class TarBomb : MonoBehaviour
{
    [HideInInspector]
    public float speed;

    private Helpers helpers;

    public virtual void Start()
    {
        helpers = GameObject.Find("Base").GetComponent<Helpers>();
    }

    public virtual void setSpeed(float s)
    {
        speed = s;
    }

    public virtual void Update()
    {
        transform.Translate(Time.deltaTime * (Vector3.forward * speed));
        helpers.DestroyIfOutOfWorldBounds(gameObject);
    }
}
