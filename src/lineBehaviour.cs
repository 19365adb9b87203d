/*
 * Each frame redraws a translucent grey line from player to targetPlayer; both of them and
 * lineRenderer must be assigned before Update runs.
 */
using UnityEngine;

[System.Serializable]
public class lineBehaviour : MonoBehaviour
{
    public GameObject player;
    public GameObject targetPlayer;
    public LineRenderer lineRenderer;

    public virtual void Update()
    {
        lineRenderer.materials[0].color = new Color(0.7f, 0.7f, 0.7f, 0.5f);
        lineRenderer.SetPosition(0, player.transform.position);
        lineRenderer.SetPosition(1, targetPlayer.transform.position);
    }
}
