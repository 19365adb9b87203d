using UnityEngine;

public class InputHandler : MonoBehaviour
{
	
	private Settings settings;
	private Director director;
	private DebugTools debugTools;
	
	public virtual void Awake (){
		settings = (Settings) gameObject.GetComponent(typeof(Settings));
		director = (Director) gameObject.GetComponent(typeof(Director));
		debugTools = (DebugTools) gameObject.GetComponent(typeof(DebugTools));
	}
	
	public virtual void Update (){
		if (Input.GetButtonUp("rebuildWorld"))
			director.RestartTournament();
			
		// Each of these three branches must clear the world before StartTournament so that it
		// builds with the new player count.
		if (Input.GetButtonUp("2players")){
			director.ClearWorld();
			settings.numberOfPlayers = 2;
			director.StartTournament();
		}
		if (Input.GetButtonUp("3players")){
			director.ClearWorld();
			settings.numberOfPlayers = 3;
			director.StartTournament();
		}
		if (Input.GetButtonUp("4players")){
			director.ClearWorld();
			settings.numberOfPlayers = 4;
			director.StartTournament();
		}
	
		if (Input.GetButtonUp("optimizeLayout"))
			director.OptimizeLayout("regular");
	
		if (Input.GetButtonUp("speedometer")){
			settings.displaySpeedometers = !settings.displaySpeedometers;
			debugTools.DisplaySpeedometers();
		}
		
		if (Input.GetButtonUp("autopilot"))
			settings.autoPilotCompetitors = !settings.autoPilotCompetitors;
			
		if (Input.GetButtonUp("stats")){
			Debug.Log("stats toggle");
			settings.displayStats = !settings.displayStats;
			debugTools.DisplayStats();
		}
			
		if (Input.GetButtonUp("displaypowerups")){
			settings.displayPowerUps = !settings.displayPowerUps;
			debugTools.DisplayPowerUps();
		}
		
		// Release players with enter
		if (Input.GetKeyDown(KeyCode.Return)){
			if (director.gameState == "Race")
				director.ReleasePlayers();
		
			if (director.gameState == "FirstRace")
				director.StartCoroutine(director.PrepareRace());
		}
		
		// show screen info
		if (Input.GetKeyDown(KeyCode.I) && director.gameState == "Race")
			debugTools.ToggleScreenInfo();
	}
}
