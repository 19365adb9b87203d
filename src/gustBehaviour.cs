/*
 * Pushes every Player-tagged car along globalDirection for as long as this object lives, drawing a
 * white line through each car's start-time position to show the gust. Each frame the push is
 * maxForce times forceModifier, added to the car's PlayerController.externalForce, and
 * forceModifier also sets the lines' opacity. HasFinished removes the lines, destroys the object
 * and sends GustFinished to player, the car that launched it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class gustBehaviour : MonoBehaviour
{
    public float maxForce;
    public float forceModifier;
    public Vector3 globalDirection;
    public GameObject player;
    public ArrayList lines;
    public float alphaMod;

    public gustBehaviour()
    {
        alphaMod = 0.5f;
    }

    public virtual void Start()
    {
        animation.Play("gustForceAnimation");

        lines = new ArrayList();

        var players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players)
        {
            // Add all the components.
            DrawLine drawLine = (DrawLine) gameObject.AddComponent(typeof(DrawLine));
            // Each line runs 4000 units either way from the car, 8000 in all.
            drawLine.from = player.transform.position + globalDirection * 4000;
            drawLine.to = player.transform.position + globalDirection * 4000 * -1;
            drawLine.color = new Color(1, 1, 1, 1);
            drawLine.shader = "Transparent/Diffuse";
            drawLine.Init();

            // Add it to our store of drawLines
            lines.Add(drawLine);
        }

        Debug.Log(lines);
    }
    
    public virtual void Update()
    {
        float appliedForce = maxForce*forceModifier;
        var players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players)
        {
            var controller = (PlayerController) player.GetComponent(typeof(PlayerController));
            controller.externalForce += (Vector2)(globalDirection * appliedForce);    
        }

        for (int i = 0; i < lines.Count; i++)
        {
            var drawLine = lines[i] as DrawLine;
            // With forceModifier 1 and alphaMod 0.5 the lines are half opaque; at forceModifier 0
            // they are invisible.
            drawLine.ChangeColor(new Color(1, 1, 1, forceModifier * alphaMod));
        }

    }

    public virtual void HasFinished()
    {
        // Remove all the drawLines
        for (var i = 0; i < lines.Count; i++)
        {
            var drawLine = lines[i] as DrawLine;
            drawLine.CleanUp();
        }

        // Unity defers Destroy to the end of the frame, so the message below still goes out.
        Destroy(gameObject);
        // Tell the player we're finished!
        player.SendMessage("GustFinished");
    }
    public virtual void Main()
    {

    }
}
