/*
 * Two-step projectile power-up. Pressing the action button shows the aim line, and releasing it
 * fires a tar bomb toward targetPoint and uses up one charge. Pressing again while the bomb exists
 * detonates it, placing a terrain surface where it was. beingUsedRightNow blocks a second launch
 * from launch until postUseDelay after detonation. bombInFlight lets Update release that block if
 * the bomb disappears without being detonated.
 */
using System;
using System.Collections;

[Serializable]
public class power_up_tar_bomb : ProjectilePowerUp
{
    /// <summary>
    /// Handed to the spawned TarBomb through setSpeed.
    /// </summary>
    public float speed;
    /// <summary>
    /// Used as both the minimum and maximum surface size, so every detonation makes a surface of
    /// the same size.
    /// </summary>
    public float size;
    private UnityEngine.GameObject tarBomb;
    private bool bombInFlight; // launched and not yet detonated
    private WorldBuilder worldBuilder;
    private Director director;
    private UnityEngine.AudioClip activateSound;
    private UnityEngine.AudioClip detonateSound;
    /// <summary>
    /// Launch effect spawned in front of the player; removed on the owner's win or on CleanUp.
    /// </summary>
    private UnityEngine.GameObject launchBlast;

    public power_up_tar_bomb()
    {
        this.speed = 60f;
        this.size = 30;
    }

    public override void Awake()
    {
        base.Awake();
        this.worldBuilder = (WorldBuilder)UnityEngine.GameObject.Find("Base").GetComponent(typeof(WorldBuilder));
        this.director = (Director)UnityEngine.GameObject.Find("Base").GetComponent(typeof(Director));
        this.activateSound = (UnityEngine.AudioClip)UnityEngine.Resources.Load("power_ups/tar_bomb/launchSound", typeof(UnityEngine.AudioClip));
        this.detonateSound = (UnityEngine.AudioClip)UnityEngine.Resources.Load("power_ups/tar_bomb/detonateSound", typeof(UnityEngine.AudioClip));
    }

    public virtual void Start()
    {
        this.gameObject.AddComponent(typeof(DrawLine));
        this.dl = (DrawLine)this.gameObject.GetComponent(typeof(DrawLine));
    }

    public virtual IEnumerator ActionButtonPressed()
    {
        // While idle with charges left, a press only shows the target line; the launch itself
        // waits for the release.
        if (this.usesRemaining > 0 && !this.beingUsedRightNow)
            base.ShowTargetLine();
        else if (this.tarBomb != null && this.beingUsedRightNow)
        {
            UnityEngine.AudioSource.PlayClipAtPoint(this.detonateSound, UnityEngine.Camera.main.transform.position, 0.5f);
            // Unity delays destruction until the end of the frame, so the bomb's transform can
            // still be read just below.
            UnityEngine.Object.Destroy(this.tarBomb);
            // Cleared before the delay so that Update, seeing the destroyed bomb next frame, does
            // not end the lock early and skip postUseDelay.
            this.bombInFlight = false;
            int surfaceTypeIndex = 1;
            float focusX = this.tarBomb.transform.position.x;
            float focusY = this.tarBomb.transform.position.y;
            // Zero spread puts the surface exactly at the bomb's last position.
            int spreadWidth = 0;
            int spreadHeight = 0;
            float sizeMin = this.size;
            float sizeMax = this.size;
            // The depth comes from the director and is truncated to an int when passed on.
            float depth = this.director.ReturnAndUpdateDepthForAdditionalTerrain();
            this.worldBuilder.CreateSurface(surfaceTypeIndex, focusX, focusY, spreadWidth, spreadHeight, sizeMin, sizeMax, (int)depth);
            UnityEngine.Camera.main.animation.Play("camShake");
            // During this wait both a press and a release do nothing: the lock is held and the
            // bomb reference is already destroyed.
            yield return new UnityEngine.WaitForSeconds(this.postUseDelay);
            this.beingUsedRightNow = false;
        }
    }

    public virtual void ActionButtonReleased()
    {
        // The line is hidden on every release, whether or not a launch follows.
        base.HideTargetLine();
        if (this.usesRemaining > 0 && !this.beingUsedRightNow)
        {
            this.beingUsedRightNow = this.bombInFlight = true;
            UnityEngine.AudioSource.PlayClipAtPoint(this.activateSound, UnityEngine.Camera.main.transform.position, 0.1f);
            this.tarBomb = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.GameObject)UnityEngine.Resources.Load("power_ups/tar_bomb/TarBombWrapper", typeof(UnityEngine.GameObject)));
            this.tarBomb.transform.position = this.gameObject.transform.position;
            // The aim point is flattened to the bomb's own z, so LookAt only turns it within that
            // plane.
            UnityEngine.Vector3 lookTarget = this.targetPoint;
            lookTarget.z = this.tarBomb.transform.position.z;
            this.tarBomb.transform.LookAt(lookTarget);
            // The TarBomb component on the spawned wrapper, not the field of the same name.
            TarBomb tarBomb = (TarBomb)this.tarBomb.GetComponent(typeof(TarBomb));
            tarBomb.setSpeed(this.speed);
            this.launchBlast = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.GameObject)UnityEngine.Resources.Load("power_ups/tar_bomb/LaunchBlast", typeof(UnityEngine.GameObject)));
            // The blast is placed 5 units along the player's forward axis, then its z is
            // overwritten to one less than the player's.
            this.launchBlast.transform.position = this.transform.position + this.transform.forward * 5;
            this.launchBlast.transform.rotation = this.gameObject.transform.rotation;
            UnityEngine.Vector3 position = this.launchBlast.transform.position;
            position.z = this.gameObject.transform.position.z - 1;
            this.launchBlast.transform.position = position;
            // The charge is spent at launch, so a bomb lost before detonation still costs one use.
            --this.usesRemaining;
        }
    }

    public virtual void PlayerReachedGoal(UnityEngine.GameObject winningPlayer)
    {
        PlayerController component = (PlayerController)winningPlayer.GetComponent(typeof(PlayerController));
        // Only the owner's own win removes the blast, matched by player index.
        if (component.index == this.playerController.index && this.launchBlast != null)
            UnityEngine.Object.Destroy(this.launchBlast);
    }

    public override void CleanUp()
    {
        if (this.launchBlast != null)
            UnityEngine.Object.Destroy(this.launchBlast);
        if (this.tarBomb != null)
            UnityEngine.Object.Destroy(this.tarBomb);
        base.HideTargetLine();
    }

    public override void Update()
    {
        base.Update();
        // A bomb that left the world bounds before it was detonated frees the lock.
        if (this.bombInFlight && this.tarBomb == null)
            this.bombInFlight = this.beingUsedRightNow = false;
    }
}
