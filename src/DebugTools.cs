/*
 * Creates and removes on-screen debug labels according to flags on a Settings component on the
 * same GameObject. Awake caches that component, so Initialize and the Display methods must run
 * after it. Each Display method either spawns copies of settings.labelPrefab, tags them and
 * attaches a follower component, or, when its flag is off, destroys every object with that tag.
 * ToggleScreenInfo adds or removes a single centred label showing the screen size.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DebugTools : MonoBehaviour {
    private Settings settings;
    private Director director;

    public virtual void Awake() {
        settings = gameObject.GetComponent(typeof(Settings)) as Settings;
        director = gameObject.GetComponent(typeof(Director)) as Director;
    }

    public virtual void Initialize() {
        DisplaySpeedometers();
        DisplayPowerUps();
        DisplayStats();
    }

    public virtual void DisplaySpeedometers() {
        if (settings.displaySpeedometers) {
            var players = GameObject.FindGameObjectsWithTag("Player");
            for (int i = 0; i < players.Length; i++) {
                // Spawns one label per Player-tagged object at its position; each call while the
                // flag is on adds another set, because existing labels are not looked up first.
                var obj = Instantiate(settings.labelPrefab, players[i].transform.position, Quaternion.identity) as GameObject;
                // The disabled branch finds these labels by this tag in order to destroy them.
                obj.tag = "Speedometer";
                obj.guiText.text = "Test";
                obj.AddComponent(typeof(Speedometer));
                var speedometer = obj.GetComponent(typeof(Speedometer)) as Speedometer;
                speedometer.player = players[i];
            }
        } else {
            var speedometers = GameObject.FindGameObjectsWithTag("Speedometer");
            for (int i = 0; i < speedometers.Length; i++) {
                Destroy(speedometers[i]);
            }
        }
    }

    public virtual void DisplayPowerUps() {
        if (settings.displayPowerUps) {
            GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
            for (int i = 0; i < players.Length; i++) {
                GameObject obj = Instantiate(settings.labelPrefab, players[i].transform.position, Quaternion.identity) as GameObject;
                obj.tag = "PowerUpLabel";
                obj.guiText.text = "Test";
                obj.AddComponent(typeof(PowerUpLabel));
                var powerUpLabel = obj.GetComponent(typeof(PowerUpLabel)) as PowerUpLabel;
                powerUpLabel.player = players[i];
            }
        } else {
            // Removes only objects tagged PowerUpLabel, the tag given to these labels when they
            // were created.
            GameObject[] labels = GameObject.FindGameObjectsWithTag("PowerUpLabel");
            for (int i = 0; i < labels.Length; i++) {
                Destroy(labels[i]);
            }
        }
    }

    public virtual void DisplayStats() {
        bool condition = true;

        if (!settings.displayStats) {
            GameObject[] stats = GameObject.FindGameObjectsWithTag("Stats");
            for (int i = 0; i < stats.Length; i++) {
                Destroy(stats[i]);
            }
        } else if (settings.displayStats == condition) {
            var i = 1;
            while (i <= settings.numberOfPlayers) {
                // Stacks rows down from the top of the viewport as i runs from 1 to
                // numberOfPlayers: with 4 players, y is 0.975, 0.95, 0.925 and 0.9.
                var obj = Instantiate(settings.labelPrefab, new Vector3(0, 1 - (i * 0.025f), 0), Quaternion.identity) as GameObject;
                obj.tag = "Stats";
                obj.guiText.material.color = new Color(1, 1, 1, 1);
                obj.AddComponent(typeof(StatsHud));
                var stats = obj.GetComponent(typeof(StatsHud)) as StatsHud;
                // playerIndex is 1-based, matching the loop counter.
                stats.playerIndex = i;
                i++;
            }
        }
    }

    public virtual void ToggleScreenInfo() {
        // Finds the label by name rather than by tag, so whether this object exists is the toggle
        // state.
        GameObject screenInfo = GameObject.Find("ScreenInfo");
        if (screenInfo != null) {
            Destroy(screenInfo);
        } else {
            GameObject obj = Instantiate(settings.labelPrefab, new Vector3(0.5f, 0.5f, 0), Quaternion.identity) as GameObject;
            obj.guiText.alignment = TextAlignment.Center;
            obj.guiText.anchor = TextAnchor.MiddleCenter;
            obj.name = "ScreenInfo";
            obj.guiText.material.color = new Color(1, 1, 1, 1);
            // The text shows the screen size at creation and is not refreshed here.
            obj.guiText.text = "Screen: " + Screen.width + " x " + Screen.height;
        }
    }
}
