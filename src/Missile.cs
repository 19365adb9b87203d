/*
 * Moves its object along local forward at speed units per second each frame, then lets the Base
 * object's Helpers destroy it once outside the world bounds.
 */
using UnityEngine;

[System.Serializable]
public class Missile : MonoBehaviour{
	[HideInInspector]	public float speed;
	Helpers helpers;
	
	public Missile ()
	{
	}


	public virtual void Start ()
	{
		helpers = (Helpers) GameObject.Find("Base").GetComponent(typeof(Helpers));
	}



	public virtual void setSpeed (float s)
	{
		speed = s;
	}
	

	public virtual void Update (){
		transform.Translate(Time.deltaTime * (Vector3.forward * speed));
		helpers.DestroyIfOutOfWorldBounds(this.gameObject);	
	}
	
	
	public virtual void Main ()
	{
	}
}
