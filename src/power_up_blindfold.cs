/*
 * Covers the screen with a fading overlay for a fixed time. A press spends one use and spawns the
 * Screen prefab, handing it the duration and a back-reference. screen_behaviour fades in, waits,
 * plays the deactivate sound and fades out. HasFadedOut then starts ScreenIsGone on the power-up
 * and destroys the screen. beingUsedRightNow stays set from the press until postUseDelay after the
 * fade-out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class screen_behaviour : MonoBehaviour {
    /// <summary>
    /// The value must be a boxed float: Go unboxes it with a float cast, and that cast throws for
    /// any other boxed type, such as an int.
    /// </summary>
    [HideInInspector]
    public object duration;

    [HideInInspector]
    public power_up_blindfold powerUpScript;

    void Start () {
        gameObject.transform.position = new Vector3 (0,0,-100); // Hacky approach for getting the screen to show up at correct time. This
                                                                    // fixes an issue where the sphere intersects with the screen when it becomes
                                                                    // visible!
    }

    public IEnumerator Go () {
        Debug.Log ("duration:" + duration);
        gameObject.animation.Play ("fadein");
        yield return new WaitForSeconds ((float) duration);
        AudioSource.PlayClipAtPoint(powerUpScript.deactivateSound, Camera.main.transform.position, 0.1f);
        gameObject.animation.Play ("fadeout");
    }

    void HasFadedOut() {
        Debug.Log ("has faded out called");
        // The coroutine runs on the power-up's object, so destroying the screen on the next line
        // does not stop the delayed reset of beingUsedRightNow.
        if (powerUpScript != null)
            powerUpScript.StartCoroutine(powerUpScript.ScreenIsGone());
        Destroy (gameObject);
    }
}

[System.Serializable]
public class power_up_blindfold : UserActivatedPowerUp {

    private float duration = 4;
    private Settings settings;

    private GameObject screen;
    public AudioClip activateSound;
    public AudioClip deactivateSound;

	public override void Awake () {
        settings = (Settings) GameObject.Find ("Base").GetComponent(typeof(Settings));
        activateSound = (AudioClip) Resources.Load("power_ups/blindfold/activateSound", typeof(AudioClip));
        deactivateSound = (AudioClip) Resources.Load("power_ups/blindfold/deactivateSound", typeof(AudioClip));
    }

    public virtual void ActionButtonPressed () {
        if (usesRemaining > 0 && !beingUsedRightNow) {
            beingUsedRightNow = true;
            // The use is spent at once, but the lock is only released through the screen's
            // fade-out callback.
            usesRemaining--;

            AudioSource.PlayClipAtPoint (activateSound, Camera.main.transform.position, 0.2f);
            screen = (GameObject) Instantiate((GameObject) Resources.Load("power_ups/blindfold/Screen"));
            screen.transform.position = new Vector3 (0,0,-400);
            screen_behaviour script =  (screen_behaviour) screen.GetComponent(typeof(screen_behaviour));
            script.duration = duration;
            script.powerUpScript = this;
            // Started on the screen's own component, so the wait and fade belong to the screen
            // object.
            script.StartCoroutine("Go"); // Will FadeOutAfterDuration itself
        }
    }

    public virtual IEnumerator ScreenIsGone() { // Called by the Screen when it finishes fading out.
            yield return new WaitForSeconds (postUseDelay);
            beingUsedRightNow = false;
    }

}
