/*
 * Launches a gust object from this car when the action button is pressed, if uses remain and no
 * gust is running. The gust gets this car's forward direction, maxForce and a reference back here;
 * when it sends GustFinished, one use is spent and the button stays locked for postUseDelay
 * seconds more. RemoveLine tears a DrawLine down in stages over about 0.17 seconds.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class power_up_gust : UserActivatedPowerUp
{
    // specific to power_up_gust
    public float maxForce;
    GameObject gustObject;
    AudioClip activateSound;

    public power_up_gust()
    {
        maxForce = 3f;
    }

    public override void Awake()
    {
        base.Awake();
    	activateSound = (AudioClip) Resources.Load("power_ups/gust/activateSound", typeof(AudioClip));
    }

	public virtual  void ActionButtonPressed()
    {
		if(usesRemaining>0 && !beingUsedRightNow)
        {
            beingUsedRightNow = true;
            AudioSource.PlayClipAtPoint(activateSound, Camera.main.transform.position, 0.05f);

            GameObject prefabGustObject = (GameObject) Resources.Load("power_ups/gust/gustObject", typeof(GameObject));   
            GameObject gustObjectInstance = (GameObject) Instantiate(prefabGustObject, this.gameObject.transform.position, Quaternion.identity);
            gustBehaviour p = (gustBehaviour) gustObjectInstance.GetComponent(typeof(gustBehaviour));
            // The direction is taken once at launch, so turning afterwards does not steer the
            // gust.
            p.globalDirection = this.gameObject.transform.TransformDirection(Vector3.forward);
            p.player = this.gameObject;
            p.maxForce = maxForce;
        }
	}

	public virtual IEnumerator GustFinished(){
        usesRemaining--;

        yield return new WaitForSeconds(postUseDelay);

        beingUsedRightNow = false;
	}  

    public virtual IEnumerator RemoveLine(DrawLine drawLine)
    {
        yield return new WaitForSeconds(0.07f);
        drawLine.RemoveLine();
        yield return new WaitForSeconds(0.1f);
        drawLine.CleanUp();

        Destroy(drawLine);
    }
}
