 /*
  * Base for aimed power-ups: each frame it eases an aim direction toward the object's forward axis
  * and puts a target point lineLength along it. It can also draw a dotted line to that point
  * between ShowTargetLine and HideTargetLine. ShowTargetLine must run before the line is drawn,
  * because it configures and initialises the DrawLine.
  */
 using UnityEngine;
 using System.Linq;

[System.Serializable]
public class ProjectilePowerUp : UserActivatedPowerUp {

  public DrawLine dl;
  public bool drawTargetLine;
  public Vector3 targetPoint;
  public Vector3 lerpedDirection;
  public float lineLength = 100;
  public float targetLineLerpSpeed = 4.0f;
  public Helpers helpers;
  public AudioClip launchSound;
  public float thickness = 0.005f;

  public override void Awake () {
    base.Awake();
    helpers = GameObject.Find("Base").GetComponent<Helpers>();
    dl = gameObject.AddComponent<DrawLine>();
  }


  public virtual void Update() {
    // lerp to new direction
    Vector3 direction = transform.TransformDirection(Vector3.forward);
    float i = 0;

    if(i < 1){
      // The easing fraction is deltaTime times targetLineLerpSpeed, so at 60 fps and the default 4
      // the direction closes about 6.7% of the remaining gap each frame.
      i += Time.deltaTime * targetLineLerpSpeed;
      lerpedDirection = Vector3.Lerp(lerpedDirection, direction, i);
    }

    if(drawTargetLine){
      dl.from = gameObject.transform.position;
      dl.to = gameObject.transform.position + lerpedDirection * lineLength;
    }

    // targetPoint is updated whether or not the line is shown, so subclasses can aim at it while
    // the line is hidden.
    targetPoint = gameObject.transform.position + lerpedDirection * lineLength;
  }

  public virtual void ShowTargetLine() {
    dl.thickness = Screen.height*thickness;
    dl.color = playerController.playerTemplate.color;
    dl.dotted = true;
    dl.textureScale = 5;
    dl.shader = "Unlit/Transparent";
    dl.Init();
    drawTargetLine = true;
  }

  public virtual void HideTargetLine() {
    drawTargetLine = false;
    dl.RemoveLine();
  }

  public virtual void RaceHasEnded() {
    CleanUp();
  }

  public virtual void CleanUp() {
  }
}
