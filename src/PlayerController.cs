/*
 * Drives one racer each frame. It probes the surface it is over and turns joystick input, or a
 * vector toward the goal for autopiloted competitors, into a facing and an acceleration. It then
 * integrates velocity with grip, linear resistance and quadratic drag, and keeps the racer inside
 * the world. Events go out by SendMessage to this object (ActionButtonPressed/Released,
 * TerrainChange, JoystickInput, ExceededYBounds), to every Player-tagged object
 * (PlayerReachedGoal) and to the Director. index is the 1-based player number, while joystick
 * broadcasts arrive 0-based. Velocity changes once per frame without Time.deltaTime, which only
 * scales the final translation.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PlayerController : MonoBehaviour
{
    public int index;
    public float engineForce;
    public float forceMultiplier;
    /// <summary>
    /// World-space velocity, carried over between frames.
    /// </summary>
    public Vector2 velocity;
    public Vector2 fdrag;
    /// <summary>
    /// Coefficient of the quadratic drag term in Update.
    /// </summary>
    public float drag;
    /// <summary>
    /// Linear friction from the current surface, scaled each frame by mass, resistanceNormalizer
    /// and resistanceMultiplier.
    /// </summary>
    public float resistance;
    public float resistanceNormalizer;
    public float resistanceMultiplier;
    /// <summary>
    /// Scales engine acceleration; on a surface change it is set to the surface's grip times
    /// baseGrip.
    /// </summary>
    public float grip;
    public float baseGrip;
    public float mass;
    /// <summary>
    /// When false, leaving the top or bottom sends ExceededYBounds instead of bouncing.
    /// </summary>
    public bool clampYToWorldBoundary;
    
    public SurfaceController currentTerrainController;
    public SurfaceType currentTerrainType;
    public Surface currentTerrainTemplate;
    
    /// <summary>
    /// While set, the last accepted joystick vector keeps steering.
    /// </summary>
    public bool inputIsDisabled;
    /// <summary>
    /// Blocks input and movement, although velocity is still integrated each frame.
    /// </summary>
    public bool frozen;
    /// <summary>
    /// Added to velocity once in the next Update and then cleared.
    /// </summary>
    public Vector2 externalForce;
    
    public PlayerTemplate playerTemplate;
    public float pendingResistance;
    public float pendingGrip;
    public Settings settings;
    public Director director;
    
    public KeyCode[] actionButtons;
    public KeyCode[] triggerButtons;
    
    public PowerUp powerUp;
    public float powerUpVersionNumber;
    
    public Vector2 lastJoyVector;
    /// <summary>
    /// Keeps the racer left of the start-region edge.
    /// </summary>
    public bool confinePlayerToStartRegion;
    // startTime is initialized to Time.time in Start
    public float startTime;
    
    public  PlayerController()
    {
            engineForce = 12f;
            forceMultiplier = 1f;
            velocity = new Vector2(0, 0);
            fdrag = new Vector2(0, 0);
            drag = 0.001f;
            resistance = 1f;
            resistanceNormalizer = 1f;
            resistanceMultiplier = 1f;
            grip = 0.5f;
            baseGrip = 1;
            clampYToWorldBoundary = true;
            
            externalForce = Vector2.zero;
            lastJoyVector = Vector2.zero;
    }
    
    public virtual void Awake()
    {
        // Unlike the menu, Settings and Director are read from this object itself. The listener
        // registration lets the broadcaster call the Joystick handlers below.
        settings = (Settings)(gameObject.GetComponent(typeof(Settings)));
        director = (Director)(gameObject.GetComponent(typeof(Director)));
        currentTerrainType = SurfaceType.none;
        ((JoystickButtonBroadcaster)(GameObject.Find("Base").GetComponent(typeof(JoystickButtonBroadcaster)))).AddListener(gameObject);
    }
    
    public virtual void JoystickActionButtonPressed(int ind)
    {
        // The broadcast index is 0-based and index is 1-based; a matching press is re-sent on this
        // object as ActionButtonPressed.
        if (index - 1 == ind)
        gameObject.SendMessage("ActionButtonPressed", SendMessageOptions.DontRequireReceiver);
    }
    
    public virtual void JoystickActionButtonReleased(int ind)
    {
        if (index - 1 == ind)
        gameObject.SendMessage("ActionButtonReleased", SendMessageOptions.DontRequireReceiver);
    }
    
    public virtual void Start()
    {
        startTime = Time.time;
        mass = settings.playerTemplates[index - 1].mass;
        actionButtons = new KeyCode[8];
        // Eight action keys built by name from this player's joystick buttons 0-3 and 16-19. For
        // example, index 2 gives Joystick2Button0..3 and Joystick2Button16..19.
        for (int i = 1; i <= 4; i++)
        {
            actionButtons[i-1] = (KeyCode)System.Enum.Parse(typeof(KeyCode), "Joystick" + index + "Button" + (i-1));
        }
        
        for (int i = 1; i <= 4; i++)
        {
            actionButtons[i + 4-1] = (KeyCode)System.Enum.Parse(typeof(KeyCode), "Joystick" + index + "Button" + (15 + i));
        }
        
        triggerButtons = new KeyCode[2];
        // The trigger keys are buttons 6 and 7.
        for (int i = 1; i <= 2; i++)
        {
            triggerButtons[i-1] = (KeyCode)System.Enum.Parse(typeof(KeyCode), "Joystick" + index + "Button" + (i + 6 - 1));
        }
        
    }
    
    public virtual void Update()
    {
    // RAYCASTING TO DETECT TERRAINS
        RaycastHit hit = new RaycastHit();
        // Casts along +z from one unit ahead of the racer in z and reacts to the first collider
        // found.
        if (Physics.Raycast(transform.position + new Vector3(0, 0, 1), new Vector3(0, 0, 1), out hit))
        {
            if (hit.collider.gameObject.tag == "Terrain" || hit.collider.gameObject.tag == "Background" || hit.collider.gameObject.tag == "StartRegion")
            {
                SurfaceController newTerrain = (SurfaceController)(hit.collider.gameObject.GetComponent(typeof(SurfaceController)));
                SurfaceType newType = newTerrain.type;
                // Values change only when the surface type differs, so crossing between two
                // surfaces of the same type keeps the current resistance and grip.
                if (newType != currentTerrainType)
                {
                    pendingResistance = ((SurfaceController)(hit.collider.gameObject.GetComponent(typeof(SurfaceController)))).resistance;
                    pendingGrip = ((SurfaceController)(hit.collider.gameObject.GetComponent(typeof(SurfaceController)))).grip* baseGrip;
                    // Spawns a splat in the color of the surface being left, unless there is no
                    // previous surface, it is neutral, or it disables splats.
                    if (currentTerrainTemplate != null && currentTerrainType != SurfaceType.neutral && currentTerrainController.useTerrainSplats)
                    {
                        GameObject newSplat = (GameObject)Instantiate((GameObject)Resources.Load("prefabs/terrainSplat", typeof(GameObject)), new Vector3(transform.position.x, transform.position.y, transform.position.z + 10), Quaternion.identity);
                        ((ParticleSystem)newSplat.GetComponent(typeof(ParticleSystem))).renderer.material.color = currentTerrainTemplate.color;
                    }
                    
                    // TerrainChange is sent before the new values are stored, so receivers still
                    // see the old surface on this component.
                    gameObject.SendMessage("TerrainChange", newType, SendMessageOptions.DontRequireReceiver);
                    
                    resistance = pendingResistance;
                    grip = pendingGrip;
                    currentTerrainController = newTerrain;
                    currentTerrainType = newType;
                    currentTerrainTemplate = newTerrain.template;
                }
            }
            else if (hit.collider.gameObject.tag == "Goal")
            {
                // Find all player objects and send a message saying goal has been reached
                gameObject.transform.FindChild("trail").SendMessage("StopDrawing", SendMessageOptions.DontRequireReceiver);
                // This runs on every frame that the ray hits the goal, not only the first.
                foreach ( GameObject player in GameObject.FindGameObjectsWithTag("Player"))
                    player.SendMessage("PlayerReachedGoal", gameObject, SendMessageOptions.DontRequireReceiver);
                director.PlayerReachesGoal(index, this);
            }
        }
        
        Vector2 joystickVector = new Vector2();
        if (!frozen)
        {
            
            // Competitors other than player 1 press and release the action button at random.
            // Range(0, 100000) on ints returns 0-99999, so each check passes for 99 values, about
            // once in 1010 frames.
            if (settings.autoPilotCompetitors && index != 1)
            {
                int randVal1 = UnityEngine.Random.Range(0, 100000);
                int randVal2 = UnityEngine.Random.Range(0, 100000);
                if (randVal1 > 99900)
                {
                    gameObject.SendMessage("ActionButtonPressed", SendMessageOptions.DontRequireReceiver);
                }
                
                if (randVal2 > 99900)
                {
                    gameObject.SendMessage("ActionButtonReleased", SendMessageOptions.DontRequireReceiver);
                }
                
            }
            joystickVector = new Vector2();
            // Autopilot aims straight at the goal's centre; only the direction of this vector is
            // used later.
            if (settings.autoPilotCompetitors && index != 1)
            {
                // Get a vector to the center of the finish
                GameObject goal = GameObject.FindGameObjectWithTag("Goal");
                joystickVector = new Vector2(goal.transform.position.x - gameObject.transform.position.x, goal.transform.position.y - gameObject.transform.position.y);
            }
            else
            {
                
                float xJoyVal = 0;
                float yJoyVal = 0;
                // Both axes are read only when either one leaves the 0.3 dead zone, so a small
                // component of diagonal input is kept.
                if ((Mathf.Abs(Input.GetAxis("joystick" + index + "x")) > .3f) || (Mathf.Abs(Input.GetAxis("joystick" + index + "y")) > .3f))
                {
                    xJoyVal = Input.GetAxis("joystick" + index + "x");
                    yJoyVal = Input.GetAxis("joystick" + index + "y");
                }
                // The raw input is reported even while input is disabled.
                gameObject.SendMessage("JoystickInput", new Vector2(xJoyVal, yJoyVal), SendMessageOptions.DontRequireReceiver);
                if (!inputIsDisabled)
                {
                    joystickVector = new Vector2(xJoyVal, yJoyVal);
                    lastJoyVector = joystickVector;
                }
                else
                    joystickVector = lastJoyVector;
            }
        }
        // Facing only changes for a non-zero vector, so releasing the stick keeps the last
        // heading.
        if (joystickVector.magnitude > 0)
        {
            // Signed angle from +x, with the sign taken from the vertical component. For example,
            // (0, -1) gives -90 and (-1, 1) gives 135.
            float desiredAngle = Mathf.Sign(Vector2.Dot(joystickVector.normalized, Vector2.up)) * Vector2.Angle(joystickVector, Vector2.right);
            transform.rotation = Quaternion.Euler(-desiredAngle, 90, 270);
        }
        
        // At this point, the facing of the player object is representative of its direction
        Vector2 direction = joystickVector.normalized;
        float aFactor = engineForce;
        // Each SpeedAdjustAttacher on the racer multiplies the engine force, so their effects
        // stack; two with 0.5 give a quarter of the force.
        foreach (SpeedAdjustAttacher speedAdjuster in gameObject.GetComponents(typeof(SpeedAdjustAttacher)))
        {
            aFactor *= speedAdjuster.speedAdjustVal;
        }
        // forceMultiplier is a global factor
        aFactor *= forceMultiplier;
        Vector2 acceleration = direction * aFactor;
        acceleration *= grip;
        // externalForce acts as a one-frame impulse on velocity.
        velocity += externalForce;
        externalForce = Vector2.zero;
        acceleration /= mass;
        velocity += acceleration;
        // Linear friction removes the fraction
        // resistance*mass*resistanceNormalizer*resistanceMultiplier of the velocity each frame.
        // For example, 0.05 with the other factors at 1 keeps 95% of the velocity.
        Vector2 friction = - velocity;
        friction *= resistance*mass;
        friction *= resistanceNormalizer;
        friction *= resistanceMultiplier;
        velocity += friction;
        // Quadratic drag opposes motion with magnitude drag*speed². At velocity (10, 0) and drag
        // 0.001, fdrag is (-0.1, 0).
        float speed = Mathf.Sqrt(velocity.x * velocity.x + velocity.y * velocity.y);
        fdrag.x = - drag * velocity.x * speed;
        fdrag.y = - drag * velocity.y * speed;
        velocity += fdrag;
        // Translate works in local space by default, so the world velocity is first converted with
        // InverseTransformDirection.
        if (!frozen)
        transform.Translate(Time.deltaTime * transform.InverseTransformDirection(velocity.x, velocity.y, 0));
        // Don't allow leaving the start region
        if (confinePlayerToStartRegion)
        {
            // Start-region edge. For example, worldWidth 100 and playerStartWidth 0.1 give
            // -0.5*0.8*100 = -40, and the racer's right edge (x + size/2) is held at or left of
            // it.
            float leftEdge = -.5f*(1 - 2*settings.playerStartWidth)*settings.worldWidth;
            if (transform.position.x + playerTemplate.size*.5f > leftEdge)
            {
                transform.position = new Vector3(leftEdge - playerTemplate.size*.5f, transform.position.y, transform.position.z);
                // A bounce reverses the velocity component and scales it by 1.5.
                velocity.x = velocity.x*(-1.5f);
            }
        }
        
        // Check to see if the player needs to be kept inside horizontally
        if (transform.position.x > .5f*settings.worldWidth)
        {
            transform.position = new Vector3(.5f*settings.worldWidth, transform.position.y, transform.position.z);
            velocity.x = velocity.x*(-1.5f);
        }
        
        if (transform.position.x < 0 - .5f*settings.worldWidth)
        {
            transform.position = new Vector3(0 - .5f*settings.worldWidth, transform.position.y, transform.position.z);
            velocity.x = velocity.x*(-1.5f);
        }
        
        if (clampYToWorldBoundary)
        {
            if (transform.position.y > .5f*settings.worldHeight)
            {
                transform.position = new Vector3(transform.position.x, .5f*settings.worldHeight, transform.position.z);
                velocity.y = velocity.y*(-1.5f);
            }
            if (transform.position.y < 0 - .5f*settings.worldHeight)
            {
                transform.position = new Vector3(transform.position.x, 0 - .5f*settings.worldHeight, transform.position.z);
                velocity.y = velocity.y*(-1.5f);
            }
        }
        else // Activity will happen when player exceeds world bound
        {
            // Sent on every frame the racer stays outside: true for above the top, false for below
            // the bottom.
            bool topOrBott; // True for top, false for bottom
            if (transform.position.y < (-.5f*settings.worldHeight))
            {
                topOrBott = false;
                gameObject.SendMessage("ExceededYBounds", topOrBott, SendMessageOptions.DontRequireReceiver);
            }
            else if (transform.position.y > (.5f*settings.worldHeight))
            {
                topOrBott = true;
                gameObject.SendMessage("ExceededYBounds", topOrBott, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    
    public virtual void Main()
    {
    }
}
