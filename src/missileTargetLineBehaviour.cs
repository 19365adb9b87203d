/*
 * Each frame redraws a two-point screen-space VectorLine from player toward a point length units
 * ahead along a smoothed copy of the player's facing. Start must build the line before Update
 * writes its points, and CleanUp destroys the line's object. Update also keeps targetPoint on the
 * same direction.
 */
using UnityEngine;

[System.Serializable]
public class missileTargetLineBehaviour : MonoBehaviour
{
    public GameObject player;
    public float length;

    public float smoothingCoefficient;
    public LineRenderer lineRenderer;

    public Vector3 worldDirectionOfPlayer;
    public Vector3 lerpedDirection;

    public float inverseSmoothingCoefficient;
    public float textureScaleProportion;

    public float targetLineThickness;
    public Vector2[] targetLinePointsArray;
    public VectorLine targetVectorLine;

    public Vector3 targetPoint;

    public missileTargetLineBehaviour()
    {
        length = 100;
        smoothingCoefficient = 1;
        textureScaleProportion = 0.02f;
        targetLineThickness = 1.5f;
    }

    public virtual void Start()
    {
        inverseSmoothingCoefficient = (1-smoothingCoefficient);

        targetLinePointsArray = new Vector2[2];

        Material lineMaterial = (Material) Resources.Load("materials/greydashed", typeof(Material));
        targetVectorLine = new VectorLine("tarBombTargetLine", targetLinePointsArray, lineMaterial, targetLineThickness, LineType.Continuous, Joins.Weld);

        VectorLine.SetLine(Color.green, new Vector2[] { Vector2.zero, Vector2.zero });
    }

    public virtual void Update()
    {
        worldDirectionOfPlayer = player.transform.TransformDirection(Vector3.forward);
        
        // Lerping may not be needed in the end
        float t = 0;
        float d = 0;
        float rate = 4;

        // t is reset to 0 each frame, so this branch always runs and t is just deltaTime times
        // rate: at 60 fps that is about 0.067, moving lerpedDirection about 6.7% of the way to the
        // facing per frame.
        if(t<1)
        {
            t +=  Time.deltaTime * rate;
            lerpedDirection = Vector3.Lerp(lerpedDirection, worldDirectionOfPlayer, t);
        }

        // WorldToScreenPoint gives pixels plus depth in z; the Vector2 conversion drops the depth.
        Vector2 playerOnScreen = Camera.main.WorldToScreenPoint(player.transform.position);
        Vector2 targetOnScreen = Camera.main.WorldToScreenPoint(player.transform.position + lerpedDirection*length);

        targetVectorLine.points2[0] = new Vector2(playerOnScreen.x, playerOnScreen.y);
        targetVectorLine.points2[1] = new Vector2(targetOnScreen.x, targetOnScreen.y);

        // At a screen height of 1080 pixels the scale is 0.02 × 1080 = 21.6.
        targetVectorLine.SetTextureScale(textureScaleProportion*Screen.height);
        targetVectorLine.Draw();

        // Uses a fixed 100 here, not length, so the two agree only at the default.
        targetPoint = player.transform.position + lerpedDirection*100;
    }

    public virtual void CleanUp()
    {
        Destroy(targetVectorLine.vectorObject);
    }
    
    public virtual void Main()
    {
    }
}
