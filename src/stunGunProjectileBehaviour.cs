/*
 * Stun gun projectile: every physics step it bends its travel direction toward players ahead of
 * it, moves along that world-space direction and lets Helpers destroy it once it leaves the world.
 * When it touches another player's core it slows that player unless a slowdown is already active.
 * It then spawns a hit explosion and removes itself. The firer must be set through setFirer before
 * any hit, because the hit check reads the firer's name.
 */
using UnityEngine;

[System.Serializable]
public class stunGunProjectileBehaviour : MonoBehaviour
{
    public float speed;
    public GameObject firer;

    private Helpers helpers;
    public AudioClip hitSound;
    public Vector3 direction;
    public float maxHomingCoefficient;
    public float minHomingCoefficient;
    public float maxDeviation;
    public float minDeviation;

    public virtual void Start()
    {
        helpers = GameObject.Find("Base").GetComponent<Helpers>();
        hitSound = Resources.Load("power_ups/stun_gun/stunGunHitSoundNew", typeof(AudioClip)) as AudioClip;
        // direction is taken from the spawn rotation only once, so later rotation of the object
        // does not steer the projectile; only homing changes it.
        direction = gameObject.transform.TransformDirection(Vector3.forward);
        maxDeviation = 100f;
        minDeviation = 0f;
        maxHomingCoefficient = 0.004f;
        minHomingCoefficient = 0.0f;
    }

    public virtual void setSpeed(float s)
    {
        speed = s;
    }

    public virtual void setFirer(GameObject f)
    {
        firer = f;
    }

    public virtual void FixedUpdate()
    {
        HomeInOnPlayers();
        // Space.World is needed because direction is already a world-space vector.
        transform.Translate(Time.deltaTime * (direction * speed), Space.World);
        helpers.DestroyIfOutOfWorldBounds(gameObject);
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("PlayerCore")) {
            Transform attachedPlayer = other.gameObject.transform.parent;
            
            // make sure we're not stunning the person who fired the projectile
            if(attachedPlayer.name != firer.name){
                bool alreadyStunned = false;
                SpeedAdjustAttacher[] speedAdjustAttachers = attachedPlayer.gameObject.GetComponents<SpeedAdjustAttacher>();  
                foreach(SpeedAdjustAttacher scrpt in speedAdjustAttachers){  
                    Debug.Log("speedAdjustVal:" + scrpt.speedAdjustVal);
                    // Any attached adjuster below 1 counts as an active slowdown, so stuns do not
                    // stack.
                    if(scrpt.speedAdjustVal < 1){
                        alreadyStunned = true;
                        Debug.Log("Skipping because already stunned");
                        break;
                    }
                }

                if(!alreadyStunned){
                  SpeedAdjustAttacher tmpSpdAdjustAttachr = attachedPlayer.gameObject.AddComponent<SpeedAdjustAttacher>();
                  tmpSpdAdjustAttachr.decayTime = 1.9f;
                  tmpSpdAdjustAttachr.maxAdjust = 0.05f;
                }
                 
                // The explosion and removal happen even when the player was already stunned.
                GameObject hitExplosion = (GameObject)Instantiate(Resources.Load("power_ups/stun_gun/hitExplosion", typeof(GameObject)),
                      attachedPlayer.position, Quaternion.identity);
                Destroy(this.gameObject);
                AudioSource.PlayClipAtPoint(hitSound, Camera.main.transform.position, 0.05f);
            }
        }
    }

    public virtual void HomeInOnPlayers()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        
        foreach(GameObject player in players){
            if(player != firer){
                // negative z == down the screen
                Vector3 playerRelativePos = gameObject.transform.InverseTransformPoint(player.transform.position);
                // Only players in front of the projectile along its local z pull on it.
                if(playerRelativePos.z > 0.0f){
                    float xDeviation = Mathf.Abs(playerRelativePos.x);
                    // xDeviation is the sideways distance in local space; Helpers.GetCoefficient
                    // turns it into a pull, given a deviation range of 0 to 100 and homing limits
                    // of 0.004 and 0.
                    float pointCoefficient = helpers.GetCoefficient(xDeviation, minDeviation, maxDeviation, maxHomingCoefficient, minHomingCoefficient);
                    Vector3 localTargetDirection = (player.transform.position - gameObject.transform.position).normalized;

                    // Each qualifying player pulls in turn, so with two players ahead the second
                    // lerp starts from the direction the first one already bent.
                    direction = Vector3.Lerp(direction, localTargetDirection, pointCoefficient).normalized;
                }
            }
        }
    }
}
