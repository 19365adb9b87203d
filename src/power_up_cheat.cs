/*
 * Lets the player leave the start region once CheatStart is called.
 */
using UnityEngine;

[System.Serializable]
public class power_up_cheat : MonoBehaviour {

    private PlayerController playerController;

    void Awake () {
        playerController = (PlayerController) gameObject.GetComponent(typeof(PlayerController));
    }

    public void CheatStart () {
        playerController.confinePlayerToStartRegion = false;
    }
}
