 /*
  * Stun gun power-up: the action button fires a volley of projectiles at the inherited target
  * point with random spread, and each shot spawns a launch blast and a sound. After the volley a
  * reload line grows beside the player. beingUsedRightNow stays set from the first shot until
  * postUseDelay after the last, which blocks new volleys. CleanUp removes the blast, the
  * projectiles and the reload line.
  */
 using UnityEngine;
 using System.Collections;
 using System.Linq;
 using System.Collections.Generic;

/**
*
* When effect is enacted:
* - launch rapid-fire volley projectiles
*
*/
[System.Serializable]
public class power_up_stun_gun : ProjectilePowerUp {

  public float speed = 170.0f;
  public float targetLineLength = 300;
  public float interShotDuration = 0.1f;
  public int shotsPerVolley = 3;
  public float maxDeviation = 1;
  public GameObject[] projectiles;
  public DrawLine reloadDrawLine;
  public AudioClip hitSound;
  public AudioClip reloadSound;
  
  private GameObject launchBlast;
  private bool actionButtonQueued;
  private VectorLine reloadVectorLine;


  private Settings settings;

  public override void Awake() {
    base.Awake();
    // Awake overrides the inherited defaults with much faster aim easing and a 2.5 second post-use
    // delay.
    targetLineLerpSpeed = 20; 
    postUseDelay = 2.5f;

    projectiles = new GameObject[0];
    GameObject baseObj = GameObject.Find("Base");
    settings = baseObj.GetComponent<Settings>();
    launchSound = (Resources.Load("power_ups/stun_gun/stunGunLaunchSoundNew", typeof(AudioClip)) as AudioClip);
    hitSound = (Resources.Load("power_ups/stun_gun/stunGunHitSoundNew", typeof(AudioClip)) as AudioClip);
    reloadSound = (Resources.Load("power_ups/stun_gun/stunGunReloadSound", typeof(AudioClip)) as AudioClip);
  }

  public virtual void Start() {
  }

  public virtual void ActionButtonPressed() {
    // A volley needs a remaining use and no volley in progress; FireVolley itself sets the in-use
    // flag.
    if(usesRemaining > 0 && !beingUsedRightNow){
      StartCoroutine(FireVolley());
    }
  }


  public virtual IEnumerator FireVolley() {
    beingUsedRightNow = true;
    
    // With the defaults this means three shots 0.1 s apart; the wait follows every shot, so the
    // loop takes 0.3 s before the reload starts.
    for(int i = 0; i < shotsPerVolley; i++){
      GameObject projectile = (GameObject)Instantiate(Resources.Load("power_ups/stun_gun/NewStunGunProjectile2", typeof(GameObject)));
      
      //spawn at the firer's position with offset, point at the target point and rotate up
      projectile.transform.position = transform.position + ((transform.forward * 1));
      projectile.transform.LookAt(targetPoint, transform.up);

      // Turns the shot about its local up axis by up to maxDeviation degrees either way, giving
      // each shot a small random spread.
      projectile.transform.Rotate(Vector3.up * Random.Range(maxDeviation*-1, maxDeviation), Space.Self);

      stunGunProjectileBehaviour script = projectile.GetComponent<stunGunProjectileBehaviour>();
      script.setSpeed(speed);
      script.setFirer(this.gameObject);

      // spawn the launch blast
      launchBlast = (GameObject)Instantiate(Resources.Load("power_ups/stun_gun/StunGunLaunchBlast", typeof(GameObject)));
      launchBlast.transform.position = transform.position + ((transform.forward * 4));
      launchBlast.transform.rotation = transform.rotation;
      // Copies the firer's z onto the blast, dropping any z shift that came from the forward
      // offset.
      float zVal = gameObject.transform.position.z;
      Vector3 v2 = launchBlast.transform.position;
      v2.z = zVal;
      launchBlast.transform.position = v2;

      AudioSource.PlayClipAtPoint(launchSound, Camera.main.transform.position, 0.2f);
      yield return new WaitForSeconds(interShotDuration);   
    }
    // ReloadTimer runs alongside the post-use wait, so the reload line finishes as the gun becomes
    // usable again.
    StartCoroutine(ReloadTimer());
    yield return new WaitForSeconds(postUseDelay);
    beingUsedRightNow = false;
  }


  public virtual IEnumerator ReloadTimer() {
    float timeElapsed = 0;
    float maxY = 1.5f;
    float maxX = 1.5f;
    reloadDrawLine = gameObject.AddComponent<DrawLine>();
    reloadDrawLine.thickness = 2;
    reloadDrawLine.shader = "BasicShader";
    reloadDrawLine.color = playerController.playerTemplate.color;
    reloadDrawLine.Init();

    // coefficient grows from 0 to just under 1 over postUseDelay, and the line end moves left and
    // up from a fixed start; halfway through it sits 0.75 left and 0.75 up.
    while(timeElapsed < postUseDelay){
      float coefficient = timeElapsed / postUseDelay;
      // The start is recomputed every frame so the line follows the player, offset up and to the
      // left and 2 units lower in z.
      reloadDrawLine.from = new Vector3(gameObject.transform.position.x - 1.5f, gameObject.transform.position.y + 1.5f, gameObject.transform.position.z -2);
      reloadDrawLine.to = reloadDrawLine.from - new Vector3(maxX*coefficient, (maxY*coefficient) * -1, 0);      

      timeElapsed += Time.deltaTime;
      yield return null;
    }
    AudioSource.PlayClipAtPoint(reloadSound, Camera.main.transform.position, 0.2f);
    reloadDrawLine.CleanUp();
  }

  public virtual void PlayerReachedGoal(GameObject winningPlayer) {
    PlayerController winningPlayerController = winningPlayer.GetComponent<PlayerController>();

    // Only the winner's own blast is removed, and only the most recent one, because launchBlast
    // holds only the last blast spawned.
    if(winningPlayerController.index == playerController.index 
        && launchBlast != null){
      Destroy(launchBlast);
    }
  }
  

  public override void CleanUp() {
    if(launchBlast != null){
      Destroy(launchBlast);
    }
    
    // This finds every object tagged StunGunProjectile in the scene, including ones that other
    // players fired.
    GameObject[] gos = GameObject.FindGameObjectsWithTag("StunGunProjectile"); 
    
    foreach(GameObject go in gos) 
      Destroy(go); 
    if(reloadDrawLine != null){
      reloadDrawLine.RemoveLine();
    }
  }

  public override void RaceHasEnded() {
    CleanUp();
  }

  public override void Update() {
    base.Update();
  }
}
