 /*
  * Stupify power-up: one press spends a use, disables input on every other object tagged Player
  * and attaches a marker to each of them. After duration seconds it plays a sound and undoes both
  * through CleanUp. CleanUp also runs when this player reaches the goal or the race ends, so the
  * other players are freed early in those cases.
  */
 using UnityEngine;
 using System.Collections;
 using System.Collections.Generic;

/*
 * power_up_stupify
 *
 * When used: 
 * 1. Disables the input of every other player for a while
 * 2. Marks the affected players
 * 
 */
[System.Serializable]
public class power_up_stupify : UserActivatedPowerUp {

  public float duration = 4.0f;
  public float scrollSpeed = 9.0f;
  
  private Settings settings;
  private Helpers helpers;
  public Director director; 
  private AudioClip activateSound;
  private AudioClip deactivateSound;
  private AudioClip targetSound;

  public float thickness = 0.006f;
  private GameObject oldTarget;
  public List<GameObject> markers = new List<GameObject>();

  public override void Awake() {
    base.Awake();
    settings = GameObject.Find("Base").GetComponent<Settings>();
    helpers = GameObject.Find("Base").GetComponent<Helpers>();
    director = GameObject.Find("Base").GetComponent<Director>();
    targetSound = (Resources.Load("power_ups/stupify/targetSound", typeof(AudioClip)) as AudioClip);
    activateSound = (Resources.Load("power_ups/stupify/activateSound", typeof(AudioClip)) as AudioClip);
    deactivateSound = (Resources.Load("power_ups/stupify/deactivateSound", typeof(AudioClip)) as AudioClip);
  }

  public virtual void ActionButtonPressed() {
    if(usesRemaining > 0 && !beingUsedRightNow){
      StartCoroutine(StupifyOtherPlayers());
      // The use is spent as soon as the effect starts, so further presses are refused once
      // usesRemaining reaches zero.
      usesRemaining--;
    }
  }

  public virtual void PlayerReachedGoal(GameObject winningPlayer) {
    PlayerController winningPlayerController = winningPlayer.GetComponent<PlayerController>();

    if(winningPlayerController.index == playerController.index){
      CleanUp();
    }
  }

  public virtual void RaceHasEnded() {
    CleanUp();
  }

  public virtual void CleanUp() {
    // ReleasePlayers re-enables input on all other players, even ones this power-up never
    // disabled.
    ReleasePlayers();

    foreach(GameObject imageObj in markers){
      Destroy(imageObj);
    }
  }

  public virtual void AddMarker(GameObject g) {
    //make a stupify player image
    GameObject stupifyImage = (GameObject)Instantiate(Resources.Load("power_ups/stupify/marker", typeof(GameObject)));

    // c'mon Unity - you can't set inline properties for x, y, z in one line?
    stupifyImage.transform.position = g.transform.position;
    // The marker sits 10 units further along z than the player; a player at z 0 gets a marker at z
    // 10.
    float tmpVal = stupifyImage.transform.position.z + 10;
    Vector3 tmpVec = stupifyImage.transform.position;
    tmpVec.z = tmpVal;
    stupifyImage.transform.position = tmpVec;

    // Parenting makes the marker follow the player and be destroyed along with it.
    stupifyImage.transform.parent = g.transform;
    stupifyImage.renderer.material.color = new Color(0.8f, 0.8f, 0.8f, 0.5f);
    // The marker is recorded so that CleanUp can destroy it.
    markers.Add(stupifyImage);
  }

  public virtual void ReleasePlayers() {
    GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
    
    foreach(GameObject player in players){
      // Skips only the player that holds this power-up.
      if(player != this.gameObject) {
        PlayerController playerController = player.GetComponent<PlayerController>();
        playerController.inputIsDisabled = false;
      }
    }
  }


  public virtual IEnumerator StupifyOtherPlayers() {
    AudioSource.PlayClipAtPoint(activateSound, Camera.main.transform.position, 0.2f);
    GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
    
    foreach(GameObject player in players){
      if(player != this.gameObject) {
        PlayerController playerController = player.GetComponent<PlayerController>();
        playerController.inputIsDisabled = true;

        AddMarker(player);
      }      
    }

    // The other players stay frozen for duration, 4 s by default, unless CleanUp runs earlier.
    yield return new WaitForSeconds(duration);
    AudioSource.PlayClipAtPoint(deactivateSound, Camera.main.transform.position, 0.2f);
    CleanUp();
  }
}
