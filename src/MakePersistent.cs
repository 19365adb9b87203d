/*
 * Keeps the owning object alive across scene loads, starting from Awake.
 */
using UnityEngine;

public class MakePersistent : MonoBehaviour
{	
	public virtual void  Awake (){
		DontDestroyOnLoad(this);
	}
}
