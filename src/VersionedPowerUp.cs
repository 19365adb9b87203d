 /*
  * Power-up base that caches the PlayerController on its own object at Awake.
  */
 using UnityEngine;

[System.Serializable]
public class VersionedPowerUp : MonoBehaviour {

  public PlayerController playerController; 

  public virtual void Awake () {
    playerController = this.gameObject.GetComponent<PlayerController>();
  }
}
