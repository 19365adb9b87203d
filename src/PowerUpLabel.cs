/*
 * Keeps a GUIText label under one racer showing its current power-up name, or "--" when it has
 * none, and destroys the label once the racer object is gone.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PowerUpLabel : MonoBehaviour
{
    public GameObject player;
    
    public PlayerController playerController;
    
    public  PowerUpLabel()
    {
    }
    
    public virtual void Start()
    {
        playerController = (PlayerController)(player.GetComponent(typeof(PlayerController)));
        gameObject.guiText.material.color = new Color(.6f, .6f, .6f, 1);
    }
    
    public virtual void Update()
    {
        
        if ((player == null))
        Destroy(this.gameObject);
        else
        {
            // Takes the point 4 world units below the racer and converts it to viewport
            // coordinates (0-1), the space a GUIText's transform position uses.
            Vector3 screenLocation = Camera.main.WorldToViewportPoint(new Vector3(player.transform.position.x, player.transform.position.y - 4, player.transform.position.z));
            
            gameObject.transform.position = new Vector3(screenLocation.x, screenLocation.y, gameObject.transform.position.z);
            
            if (playerController.powerUp != null)
                gameObject.guiText.text = playerController.powerUp.name;
            else
                gameObject.guiText.text = "--";
        }
    }
    
    public virtual void Main()
    {
    }
}
