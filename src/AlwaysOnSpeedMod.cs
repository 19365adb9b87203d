 /*
  * Power-up base that finds the shared Helpers at Awake and can attach, spin and later remove a
  * dotted circle tinted with the overlay colour; AddCircle must run before RemoveCircle or
  * SetCircleRotateSpeed, since both use circleScript.
  */
 using UnityEngine;

[System.Serializable]
public class AlwaysOnSpeedMod : VersionedPowerUp {

  public Helpers helpers;
  public SurroundWithDottedCircle circleScript;

  public override void Awake () {
    base.Awake();
    helpers = GameObject.Find("Base").GetComponent<Helpers>();
  }


  public virtual void AddCircle() {
    circleScript = this.gameObject.AddComponent<SurroundWithDottedCircle>();
    circleScript.baseRotateSpeed = 4.0f;
    circleScript.circleThickness = 2.5f;
    // Texture scale follows screen height, so a 1080 pixel screen gives 9.72.
    circleScript.circleTexturescale = Screen.height * 0.009f;
    circleScript.col = helpers.GetGameColor("Overlay");
    circleScript.Init();
  }

  public virtual void RemoveCircle() {
    circleScript.CleanUp();
    Destroy(circleScript);
  }

  public virtual void SetCircleRotateSpeed(float force) {
    circleScript.rotateSpeedModifier = force;
  }
}
