/*
 * Runs the between-race screens with immediate-mode GUI: a score board, plain fills for the
 * reflection and flash states, and the power-up draft. During the draft, Update reads the stick or
 * arrow keys of whichever player picks next and moves selectionIndex past power-ups already taken.
 * Action records a pick; it is called from Return or from that player's joystick button through
 * JoystickActionButtonReleased. Picks go in reverse order of director.raceResults, and
 * powerUpsChosen holds them in that order until BackToRace copies them into
 * director.activePowerUps, clears the list and restarts the race. Awake must run first, because
 * every other method reads the components it looks up on the Base object.
 */
using System;
using System.Collections;
using UnityEngine;

using System.Collections.Generic;
[System.Serializable]
public class MenuHandler : MonoBehaviour
{
    
    private Settings settings;
    private Director director;
    private Helpers helpers;
    /// <summary>
    /// Geometry of the cell most recently laid out in OnGUI. It is rewritten for every cell on
    /// every frame, so outside OnGUI these fields only hold the last cell drawn.
    /// </summary>
    [HideInInspector]
    public float width;
    [HideInInspector]
    public float height;
    [HideInInspector]
    public float x;
    [HideInInspector]
    public float y;
    
    [HideInInspector]
    public List<int> powerUpsChosen;
    [HideInInspector]
    public int selectionIndex;
    [HideInInspector]
    public float playerInput;
    [HideInInspector]
    public int activePlayer;
    
    private AudioEventSingleton audioEventSingleton;
    public UnityScript.Lang.Array[] playerActionButtons;
    
    
    public GUIStyle textBig;
    public GUIStyle textMedium;
    
    public  MenuHandler()
    {
            powerUpsChosen = new List<int>();
            playerActionButtons = new UnityScript.Lang.Array[4];
    }
    
    public virtual void Awake()
    {
        // Every shared component lives on the object named Base. Registering as a listener with
        // its JoystickButtonBroadcaster is what routes button events to
        // JoystickActionButtonReleased.
        settings = (Settings)(GameObject.Find("Base").GetComponent(typeof(Settings)));
        director = (Director)(GameObject.Find("Base").GetComponent(typeof(Director)));
        helpers = (Helpers)(GameObject.Find("Base").GetComponent(typeof(Helpers)));
        ((JoystickButtonBroadcaster)(GameObject.Find("Base").GetComponent(typeof(JoystickButtonBroadcaster)))).AddListener(gameObject);
        audioEventSingleton = AudioEventSingleton.GetInstance();
    }
    
    public virtual void JoystickActionButtonReleased(int ind)
    {
        // The broadcaster passes a 0-based joystick index while activePlayer is 1-based, hence ind
        // + 1. Once every player has picked, presses are ignored while BackToRace waits.
        if (director.gameState == "PowerUpSelection" && powerUpsChosen.Count < settings.numberOfPlayers && ind + 1 == activePlayer)
                Action();
    }
    
    public virtual void Start()
        {
            // These are only initial styles. OnGUI overwrites both font sizes every frame from the
            // screen width.
            textBig = new GUIStyle();
            textBig.fontSize = 100;
			textBig.alignment = TextAnchor.MiddleCenter;
            
			textMedium = new GUIStyle();
			textMedium.fontSize = 50;
			textMedium.alignment = TextAnchor.MiddleCenter;
        }
    
    public virtual void Update()
    {
            if (director.gameState == "PowerUpSelection" && powerUpsChosen.Count < settings.numberOfPlayers)
            {
                // Picks run backwards through raceResults. With 4 players the first pick belongs
                // to raceResults[3], the next to raceResults[2], and so on down to raceResults[0].
                activePlayer = director.raceResults[settings.numberOfPlayers - powerUpsChosen.Count - 1];
                
                float joystickVal = Input.GetAxis("joystick" + activePlayer + "x");
                // Dead zone of 0.5. Inside it the counter resets to 0; outside it the counter
                // grows by one per frame in the stick's direction.
                if (Mathf.Abs(joystickVal) <= 0.5)
                    playerInput = 0;
                else
                    playerInput += Mathf.Sign(joystickVal);
                
                // Arrow keys act on release and add one step. From a resting counter of 0 this
                // gives exactly ±1, which moves the cursor once.
                if (Input.GetKeyUp(KeyCode.RightArrow))
                    playerInput += 1;
                
                if (Input.GetKeyUp(KeyCode.LeftArrow))
                    playerInput -= 1;
                
                // Key-repeat: one move on the first frame of a push (|playerInput| == 1), then
                // after a delay one move on every sixth frame from 24 on (24, 30, 36...), because
                // 22 and 23 are not multiples of 6.
                if (Mathf.Abs(playerInput) == 1 || (Mathf.Abs(playerInput) % 6 == 0 && (Mathf.Abs(playerInput) >= 22))) 
                {
                    MoveSelection((int)Mathf.Sign(playerInput));
                    
                    
                    // Check to see if this powerup is available
                    bool powerUpIsAvailable = false;
                    // Steps past taken power-ups in the direction of input, wrapping within 0..4.
                    // After each step it rescans the whole list, until the index is free.
                    while (!powerUpIsAvailable)
                    {
                        powerUpIsAvailable = true;
                        for (int j = 0; j < powerUpsChosen.Count; j++)
                        {
                            if (selectionIndex == powerUpsChosen[j])
                            {
                                selectionIndex += (int)Mathf.Sign(playerInput);
                                selectionIndex = (int)Mathf.Repeat(selectionIndex, 5);
                                
                                // This powerup isn't available, so keep looking
                                powerUpIsAvailable = false;
                                break;
                            }
                        }
                    }
                }
                
                // Return confirms for the current player, whichever joystick is active.
                if (Input.GetKeyUp(KeyCode.Return))
                {
                    Action();
                }
                   
            }
    }
    
    /// <summary>
    /// Steps the cursor by direction (-1, 0 or +1) modulo 5, then keeps stepping until it lands on
    /// an index not in powerUpsChosen. A direction of 0 only validates the current index and
    /// becomes +1 if that index is taken. For example, with picks {0, 1}, MoveSelection(0) from 0
    /// ends at 2.
    /// </summary>
    public virtual void MoveSelection(int direction)
    {
            selectionIndex += direction;
            selectionIndex = (int)Mathf.Repeat(selectionIndex, 5);
            
            // Check to see if this powerup is available
            bool powerUpIsAvailable = false;
            while (!powerUpIsAvailable)
            {
                powerUpIsAvailable = true;
                for (int j = 0; j < powerUpsChosen.Count; j++)
                {
                    if (selectionIndex == powerUpsChosen[j])
                    {
                        // This powerup isn't available, so keep looking
                        if (direction == 0)
                            direction = 1;
                        
                        selectionIndex += direction;
                        selectionIndex = (int)Mathf.Repeat(selectionIndex, 5);
                        
                        powerUpIsAvailable = false;
                    }
                }
            }
            
            
    }
    
    /// <summary>
    /// Records the cursor as the current player's pick. It then resets the cursor to the first free
    /// power-up for the next player through MoveSelection(0). After the last player's pick, the
    /// restart runs as a coroutine that first waits settings.timing.waitAfterLastPowerUp seconds.
    /// </summary>
    public virtual void Action()
    {
        		Debug.Log("selectionIndex being added to powerupschosen:" + selectionIndex);
				powerUpsChosen.Add(selectionIndex);
                selectionIndex = 0;
                MoveSelection(0);
                
                audioEventSingleton.TriggerEvent("powerup_selected", .3f);
                
				if (powerUpsChosen.Count >= settings.numberOfPlayers)
				{
					StartCoroutine(BackToRace());
				}
        
        
    }
    
    public virtual IEnumerator BackToRace()
    {
        for (int i = 0; i < settings.numberOfPlayers; i++)
        {
            // Pick i belongs to player raceResults[n - 1 - i]. raceResults holds 1-based player
            // numbers, so the - 1 gives the activePowerUps slot. For example, with 3 players
            // powerUpsChosen[0] goes to player raceResults[2].
            director.activePowerUps[director.raceResults[settings.numberOfPlayers - 1 - i] -1 ] = powerUpsChosen[i];
        }
       // powerUpsChosen is only cleared after the wait. Until then the draft screen still shows
       // every pick, and Update stays idle because Count equals numberOfPlayers.
       yield return new WaitForSeconds(settings.timing.waitAfterLastPowerUp);
		powerUpsChosen.Clear();
		director.StartRace();
    } 
    
    public virtual void DrawBlackBackground()
    {
			GUI.color = settings.menu.backgroundColor;
			// The rectangle starts at (-100, -100) and reaches the right and bottom screen edges,
			// so the whole screen is filled with the configured background color.
			GUI.DrawTexture(new Rect(- 100, - 100, Screen.width + 100, Screen.height + 100), settings.menu.basicTexture, ScaleMode.StretchToFill, true,  0);
    }
    
   public virtual  void OnGUI()
    {
			GUI.skin = settings.menu.gameSkin;
			// Nothing is drawn during a race, although the skin has already been assigned.
			if (director.gameState == "Race")
				return;
			// Generate screen-size independent font sizes
			// 2.2% of screen width
			textBig.fontSize =  (int)(Mathf.Round(Screen.width * 22 / 1000));
			textMedium.font = settings.menu.fontMedium;
			// 1.2% of screen width
			textMedium.fontSize =  (int)(Mathf.Round(Screen.width * 12 / 1000));
        
			if (director.gameState == "ScoreOverview")
			{
				// One row per player in finishing order, and one cell per point of targetScore.
				// Margins are fractions of the screen width, including the vertical spacing.
				DrawBlackBackground();
				// Iterate over players
				for (int i = 0; i < settings.numberOfPlayers; i++)
				{
					// raceResults holds 1-based player numbers in finishing order, so - 1 indexes
					// the per-player arrays.
					int score = director.playerScores[director.raceResults[i] - 1];
					Color playerColor = settings.playerTemplates[director.raceResults[i] - 1].color;
					for (int j = 0; j < settings.rules.targetScore; j++)
					{
                        //the width is calculated (width - 2*outermargin - (targetScore-1)*scorebitsmargin)/targetScore*screenWidth
                        width = (1 - 2*settings.menu.outerMargin - (settings.rules.targetScore - 1)*settings.menu.scoreBitsMargin)*Screen.width/settings.rules.targetScore;
                        // Row height is the screen height minus the outer margins and the gaps
                        // between rows, all converted to pixels from fractions of the screen
                        // width.
                        height = (Screen.height - (2*settings.menu.outerMargin + (settings.numberOfPlayers - 1)*settings.menu.scoreBitsMargin)*Screen.width)/settings.numberOfPlayers;
                        x = settings.menu.outerMargin*Screen.width + j*(width + settings.menu.scoreBitsMargin*Screen.width);
                        y = settings.menu.outerMargin*Screen.width + i*(height + settings.menu.scoreBitsMargin*Screen.width);
						// A positive score fills its first score cells with the point texture over
						// a strong fill; the remaining cells stay faint at alpha 0.25.
						if (score >= 0)
						{
							if (j + 1 <= score)
							{
								GUI.color = new Color(playerColor.r, playerColor.g, playerColor.b, 0.85f);
								GUI.DrawTexture(new Rect(x, y, width, height), settings.menu.basicTexture, ScaleMode.StretchToFill, true, 0);
								GUI.color = new Color(playerColor.r, playerColor.g, playerColor.b, 1);
								GUI.DrawTexture(new Rect(x, y, width, height), settings.menu.pointTexture, ScaleMode.StretchToFill, true, 0);
							}
							else
							{
								GUI.color = new Color(playerColor.r, playerColor.g, playerColor.b, 0.25f);
								GUI.DrawTexture(new Rect(x, y, width, height), settings.menu.basicTexture, ScaleMode.StretchToFill, true, 0);
							}
						}
						// A negative score marks its first -score cells with a half-size
						// negative-point icon centred in the cell. For example, a score of -2
						// marks cells 0 and 1.
						if (score < 0)
						{
							int minus = score * - 1;
							if (j + 1 <= minus)
							{
								GUI.color = new Color(playerColor.r, playerColor.g, playerColor.b, 0.25f);
								GUI.DrawTexture(new Rect(x, y, width, height), settings.menu.basicTexture, ScaleMode.StretchToFill, true, 0);
								GUI.color = new Color(playerColor.r, playerColor.g, playerColor.b, 1);
                                GUI.DrawTexture(new Rect(x + width*.25f, y + height*.25f, width*.5f, height*.5f), settings.menu.negativePointTexture, ScaleMode.ScaleToFit, true, 0);
							}
							else
							{
								GUI.color = new Color(playerColor.r, playerColor.g, playerColor.b, 0.25f);
								GUI.DrawTexture(new Rect(x, y, width, height), settings.menu.basicTexture, ScaleMode.StretchToFill, true, 0);
							}
						}
					}
				}
			}
			else if (director.gameState == "Reflection")
			{
				DrawBlackBackground();
			}
			else if (director.gameState == "VisionFlash")
			{
				GUI.color = Color.white;
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), settings.menu.basicTexture, ScaleMode.StretchToFill, true, 0);
			}
			else if (director.gameState == "Vision")
			{
				return ;
			}
			else if (director.gameState == "PowerUpSelection")
			{
				// Same row layout as the score board, but rows are separated by innerMargin, and
				// rightInfoMargin of the width is kept for the description column.
				DrawBlackBackground();
				// Width is (1-2*outermargin-rightInfoMargin - innerMargin - (numPowerUps-1)*scorebitsmargin)/numPowerUps*screenWidth
				width = (1 - 2*settings.menu.outerMargin - settings.menu.rightInfoMargin - settings.menu.innerMargin - (director.tournamentPowerUps.Count - 1)*settings.menu.scoreBitsMargin)*Screen.width/director.tournamentPowerUps.Count;
				// Height is (screenHeight - (2*outermargin + (numPlayers-1)*innermargin)*screenWidth) / numPlayers
				height = (Screen.height - (2*settings.menu.outerMargin + (settings.numberOfPlayers - 1)*settings.menu.innerMargin)*Screen.width)/settings.numberOfPlayers;
				// x and y are location of last one to be set
				for (int curPlayer = 0; curPlayer < settings.numberOfPlayers; curPlayer++)
				{
					for (int z = 0; z < director.tournamentPowerUps.Count; z++)
					{
						x = settings.menu.outerMargin*Screen.width + z*(width + settings.menu.scoreBitsMargin*Screen.width);
						y = settings.menu.outerMargin*Screen.width + curPlayer*(height + settings.menu.innerMargin*Screen.width);
						// Row of the player picking now; rows fill from the bottom up, matching
						// the reverse pick order. The selected cell takes that player's color,
						// taken power-ups blend into the background, and the rest use
						// inactiveColor.
						if (curPlayer == settings.numberOfPlayers - powerUpsChosen.Count - 1)
						{
							if (z == selectionIndex)
							{
								GUI.color = settings.playerTemplates[director.raceResults[curPlayer] - 1].color;
							}
							else
							{
								GUI.color = settings.menu.inactiveColor;
								for (int j = 0; j < powerUpsChosen.Count; j++)
								{
									if (z == powerUpsChosen[j])
									{
										GUI.color = settings.menu.backgroundColor;
										break;
									}
								}
							}
						}
						else
						{
							GUI.color = settings.menu.backgroundColor;
							// Rows below the active one have already picked; row curPlayer's pick
							// is powerUpsChosen[n - 1 - curPlayer], and the first test keeps that
							// index within the list. For example, with 4 players and 1 pick the
							// active row is 2, and row 3 shows powerUpsChosen[0].
							if (curPlayer > settings.numberOfPlayers - powerUpsChosen.Count - 1 && z == powerUpsChosen[settings.numberOfPlayers - 1 - curPlayer])
							{
								GUI.color = settings.playerTemplates[director.raceResults[curPlayer] - 1].color;
							}
						}
						GUI.DrawTexture(new Rect(x, y, width, height), settings.menu.basicTexture, ScaleMode.StretchToFill, true, 0);
						// Labels are drawn in the background color on top of the filled cell.
						GUI.color = settings.menu.backgroundColor;
						GUI.Label(new Rect(x, y, width, height), director.tournamentPowerUps[z].name, textBig);
					}
				}
				height = (Screen.height - (2*settings.menu.outerMargin + (settings.numberOfPlayers - 1)*settings.menu.innerMargin)*Screen.width)/settings.numberOfPlayers;
				// Places the description level with the active row, using the grid's row spacing.
				y = settings.menu.outerMargin*Screen.width + (settings.numberOfPlayers - (powerUpsChosen.Count + 1))*(height + settings.menu.innerMargin*Screen.width);
				GUI.color = settings.menu.powerUpDescriptionColor;
				textMedium.normal.textColor = settings.menu.powerUpDescriptionColor;
				textMedium.wordWrap = true;
				// The text comes from the power-up currently under the cursor.
				GUI.Label(new Rect((1 - settings.menu.rightInfoMargin - settings.menu.outerMargin)*Screen.width, y, settings.menu.rightInfoMargin*Screen.width, height), director.tournamentPowerUps[selectionIndex].GetDescription(), textMedium);
			}
    }
    
    public virtual void Main()
    {
    }
}
