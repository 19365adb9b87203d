 /*
  * Adds a use count, a post-use delay and an in-use flag to versioned power-ups.
  */
 using UnityEngine;

[System.Serializable]
public class UserActivatedPowerUp : VersionedPowerUp {

  public int usesRemaining = 1;
  public float postUseDelay = 0.5f;

  public bool beingUsedRightNow = false;
}
