/*
 * Drives the player ship. It instantiates the ship stored in PlayerPrefs and scales speed, health,
 * energy and barrage size by the summed plane, pilot and optional registered bonuses. FixedUpdate
 * eases the ship in while the level is in IntroSpaceMove, then in Play it steers, fires, runs
 * turbo and counts down timed effects. Every shot pattern goes through Shoot, which takes a bullet
 * from ObjectPool and resets a cooldown counted in physics steps that all patterns share. The
 * barrage coroutine and turbo start from UI buttons or arrow keys. Other code changes health and
 * effects through AddHealth and the Begin...Effect methods, and once Health is zero or less the
 * ship is replaced by debris and the level is set to End.
 */
using System.Collections;
using UnityEngine;

public class PlayerControls : MonoBehaviour
{
    /// <summary>
    /// Fraction of the gap to the target x that the ship closes each Play step, multiplied by
    /// EaseControlFromIntro. ApplyAttributes scales it once by the speed attribute.
    /// </summary>
    public float HorizontalSpeed = 0.05f;
    public float Health = 500;
    public int RegainHealthAfter = 200;
    public float RegainHealthRate = 0.04f;
    public int BulletSpeed = 10;
    /// <summary>
    /// Counted in FixedUpdate calls, not seconds. Shoot copies it into ShotCoolDownCount after
    /// every bullet.
    /// </summary>
    public int ShotCoolDown = 10;
    public int ShotsPerBarrage = 50;
    /// <summary>
    /// Each firing step adds 1 to BarrageMeterCount, and the barrage is offered once the count
    /// reaches this. With 50 and a barrage attribute of 0.2, ApplyAttributes makes it 60 firing
    /// steps.
    /// </summary>
    public float BarrageMeterMax = 50;
    /// <summary>
    /// XControlPosition is clamped to 0..MovementLimit and the target x is XControlPosition minus
    /// half of it. With 3.5 the target spans -1.75..1.75, while the hard position clamp is
    /// PlayerOriginPos.x plus or minus MovementLimit.
    /// </summary>
    public float MovementLimit = 3.5f;
    /// <summary>
    /// Used by Start as an index into CameraPresets, so it must be inside that array.
    /// </summary>
    public int CameraPreset = 1;
    public int WeaponLevel = 1;
    public int WeaponLevelMax = 5;
    /// <summary>
    /// Firing is only checked on steps where this has counted down to zero.
    /// </summary>
    private int ShotCoolDownCount = 10;
    public ObjectPool.PoolableObjectType BulletObject;
    public ObjectPool.PoolableObjectType LaserBulletObject;
    public ObjectPool.PoolableObjectType TrackingBulletObject;
    public Transform MuzzleObject;
    public Transform BarrageObject;
    public Transform PlaneGib;
    public Transform ExplosionObject;
    public Transform SupportPlane;
    public Vector3[] CameraPresets;
    /// <summary>
    /// Start places the ship here. The intro then pulls it toward PlayerOriginPos.
    /// </summary>
    readonly Vector3 PlayerIntroPos = new Vector3(10, 10, 10);
    private GameObject BulletObjectCopy;
    /// <summary>
    /// Scene position captured in Start before the move to the intro point. During the intro its z
    /// advances with VerticleSpeed so the target keeps pace.
    /// </summary>
    private Vector3 PlayerOriginPos;
    /// <summary>
    /// Makes the first Play step centre XControlPosition, which puts the target x at 0.
    /// </summary>
    private bool InitialScreenControls = true;
    /// <summary>
    /// Starts at 0 and rises by 0.01 per Play step, so horizontal steering fades in over about 100
    /// steps.
    /// </summary>
    private float EaseControlFromIntro;
    internal bool RegainHealth;
    public float HealthMax;
    internal int RegainHealthCount;
    private int BarrageCount;
    /// <summary>
    /// Filled by firing steps up to BarrageMeterMax and reset to 0 only when a barrage finishes.
    /// </summary>
    internal float BarrageMeterCount;

    private float XControlPosition;
    private float XTilt;

    // Special effects variables =================================
    public float ElectrifiedTimeMax = 3;
    public float OnFireTimeMax = 3;
    public int DamagePerSecond = 2;
    public float ShieldTimeMax = 3;
    public float CurrentEnergyAmount = 1;
    public float EnergyRechargePerSecond = 0.25f;
    public float EnergyUsePerShot = 0.1f;
    public float EnergyUsePerTurbo = 0.3f;
    public float VerticleSpeed = 3;
    public float EnergyMax = 1;
    /// <summary>
    /// Current particle start size of the engines. Start overwrites both values with the start size
    /// of the engine systems it finds.
    /// </summary>
    float EngineSize = 0.5f,
          EngineSizeOriginal = 0.5f;
    public float EngineSizeMax = 1.25f;
    /// <summary>
    /// Both in seconds. The cooldown begins when the turbo time drops below zero.
    /// </summary>
    public float TurboDuration = 5,
                 TurboCooldown = 15;
    public Vector3 CameraPosition;
    public Vector3 LookAtOffset;
    public Vector3 LookAtPos;
    /// <summary>
    /// The keyboard tilt targets are 45 degrees either way around z, plus upright.
    /// </summary>
    private Quaternion _turnLeft;
    private Quaternion _turnRight;
    private Quaternion _originRotation;
    /// <summary>
    /// -1, 0 or 1 from the arrow keys, and it picks the tilt target.
    /// </summary>
    private int _moveDirection;
    #region Special effects variables
    private bool _electrified;
    private float _electrifiedTimeRemaining;
    public Transform ElectrifiedEffect;
    private bool _onFire;
    private float _onFireTimeRemaining;
    public Transform FireEffect;
    private bool _isShieldUp;
    private float _shieldTimeRemaining;
    public Transform ShieldEffect;
    /// <summary>
    /// BounceShot alternates between these 15 degree yaw rotations.
    /// </summary>
    private Quaternion leftRotation = Quaternion.Euler(0, 15, 0);
    private Quaternion rightRotation = Quaternion.Euler(0, -15, 0);
    #endregion

    private GUInterface _interface;
    private LevelController _levelController;
    public Transform Ship_07;
    public Transform Ship_11;
    public Transform Ship_15;

    public Transform Ship_07Destroyed;
    public Transform Ship_11Destroyed;
    public Transform Ship_15Destroyed;

    /// <summary>
    /// Captured in Start after SetPlayerShipAndEffects has already run ApplyAttributes, so it
    /// includes the speed bonus. Turbo speed is three times this.
    /// </summary>
    private float _verticalSpeedBase;
    /// <summary>
    /// Holds the child particle systems named "Engine", whose start size turbo animates.
    /// </summary>
    private ParticleSystem[] Engines;

    public UIButton TurboButton;
    public UIButton BarrageButton;

    private float _turboTimeRemaining,
                  _turboCooldownRemaining;
    public float LaserRechargeTime = 0.25f;

    public Transform _playerShip;
    private PlayerAttributes _attributes;
    /// <summary>
    /// Flipped after every BounceShot so consecutive bounce bullets veer opposite ways.
    /// </summary>
    private bool _bounceDirection;
    /// <summary>
    /// Shared by GiantLaserShot and TrackingShot, so one firing resets it for both. It only counts
    /// down on steps where ShotCoolDownCount is zero.
    /// </summary>
    private float _laserCooldownRemaining;
    /// <summary>
    /// While true, CheckBarrageStatus keeps the Barrage button disabled even with a full meter.
    /// </summary>
    private bool _isBarrageRunning;
    public Transform Debris;
    /// <summary>
    /// Makes sure "Health Low" is shown only once per drop below 25%. AddHealth re-arms it above
    /// that line.
    /// </summary>
    public bool ShowedLowHealth;

    /// <summary>
    /// Spawn offset shared by all shots. The barrage writes a random y for each bullet and zeroes
    /// it after each volley, so other patterns see zero.
    /// </summary>
    private Vector3 _tempOffset = new Vector3();

    /// <summary>
    /// Receives the clicks that the UIForwardEvents components added in Start forward here. It
    /// picks the action by the name of the collider the UI camera last hit.
    /// </summary>
    void OnClick()
    {
        if (UICamera.lastHit.collider != null)
        {
            Debug.Log(UICamera.lastHit.collider.name);
            switch (UICamera.lastHit.collider.name)
            {
                case "BarrageButton":
                    BarrageClicked();
                    break;
                case "TurboButton":
                    TurboClicked();
                    break;

            }
        }
    }

    /// <summary>
    /// Keyboard route to the same actions. It acts only while a button is enabled, and both
    /// handlers disable their button, so holding a key triggers once per enable.
    /// </summary>
    void OnCheckPCButtons()
    {
        if (BarrageButton.isEnabled)
        {
            if (Input.GetKey(KeyCode.DownArrow))
            {
                BarrageClicked();
            }
        }
        if (TurboButton.isEnabled)
        {
            if (Input.GetKey(KeyCode.UpArrow))
            {
                TurboClicked();
            }
        }
    }

    void BarrageClicked()
    {
        // Disabled before the coroutine starts so a second click or key press cannot start an
        // overlapping barrage.
        BarrageButton.isEnabled = false;
        StartCoroutine(ShootBarrage());

    }

    void TurboClicked()
    {
        TurboButton.isEnabled = false;
        // A positive remaining time sends ApplyTurbo into its turbo branch on the next Play step.
        _turboTimeRemaining = TurboDuration;
    }

    // Use this for initialization
    void Start()
    {
        // Both buttons start disabled. ApplyTurbo enables Turbo on the first Play step because the
        // cooldown starts at 0, and CheckBarrageStatus enables Barrage.
        TurboButton.isEnabled = false;
        BarrageButton.isEnabled = false;
        // Forwards the button click to this GameObject, where OnClick handles it.
        var buttonTurboEvent = TurboButton.gameObject.AddComponent<UIForwardEvents>();
        buttonTurboEvent.onClick = true;
        buttonTurboEvent.target = gameObject;

        var buttonBarrageEvent = BarrageButton.gameObject.AddComponent<UIForwardEvents>();
        buttonBarrageEvent.onClick = true;
        buttonBarrageEvent.target = gameObject;


        // The origin is taken before the ship is moved, so the intro eases back to where it was
        // placed in the scene.
        PlayerOriginPos = transform.position;
        transform.position = PlayerIntroPos;

        CameraPosition = CameraPresets[CameraPreset];
        Camera.main.transform.position = CameraPosition;

        _turnLeft = Quaternion.Euler(0, 0, 45);
        _turnRight = Quaternion.Euler(0, 0, -45);
        _originRotation = Quaternion.Euler(0, 0, 0);

        #region Special effects setup ==================================
        _electrified = false;
        _electrifiedTimeRemaining = 0;
        _onFire = false;
        _onFireTimeRemaining = 0;
        _isShieldUp = false;
        _shieldTimeRemaining = 0;
        // Swaps the effect references for the children of the new ship, so the SetActive(false)
        // calls below act on those. It must run first.
        SetPlayerShipAndEffects();
        FireEffect.gameObject.SetActive(false);
        ElectrifiedEffect.gameObject.SetActive(false);
        ShieldEffect.gameObject.SetActive(false);
        #endregion

        _interface = Camera.main.GetComponent<GUInterface>();
        _levelController = Camera.main.GetComponent<LevelController>();

        // Read after ApplyAttributes has scaled VerticleSpeed, so turbo and the return from turbo
        // use the boosted value.
        _verticalSpeedBase = VerticleSpeed;

        // Sized for six. Each child particle system named "Engine" fills the next slot and sets
        // both engine sizes to its start size, so the last one found decides them.
        Engines = new ParticleSystem[6];
        var psystems = transform.GetComponentsInChildren<ParticleSystem>();
        int count = 0;
        foreach(var psystem in psystems)
        {
            if (psystem.gameObject.name == "Engine")
            {
                Engines[count] = psystem;
                EngineSizeOriginal = EngineSize = psystem.startSize;
                count++;
            }
        }
    }

    public void SetPlayerShipAndEffects()
    {
        // Reads the stored ship name, defaulting to Ship_07. It picks the prefab and the matching
        // destroyed model that the death sequence spawns.
        var ship = PlayerPrefs.GetString(Utils.SelectedShip, "Ship_07");

        Transform playerShip = null;
        switch (ship)
        {
            case "Ship_07":
                playerShip = Instantiate(Ship_07, Vector3.zero, Quaternion.identity) as Transform;
                PlaneGib = Ship_07Destroyed;
                break;
            case "Ship_11":
                playerShip = Instantiate(Ship_11, Vector3.zero, Quaternion.identity) as Transform;
                PlaneGib = Ship_11Destroyed;
                break;
            case "Ship_15":
                playerShip = Instantiate(Ship_15, Vector3.zero, Quaternion.identity) as Transform;
                PlaneGib = Ship_15Destroyed;
                break;
        }
        _playerShip = playerShip;
        // Parented and zeroed locally so the ship model follows every movement and rotation of
        // this transform.
        playerShip.parent = transform;
        playerShip.gameObject.SetActive(true);
        playerShip.position = Vector3.zero;
        playerShip.localPosition = Vector3.zero;

        // The effect objects are looked up by child name on the new ship.
        FireEffect = playerShip.transform.Find("FireEffect");
        ElectrifiedEffect = playerShip.transform.Find("ElectrifiedEffect");
        ShieldEffect = playerShip.transform.Find("ShieldEffect");

        // ApplyAttributes multiplies the current field values, so each call compounds the scaling
        // again.
        ApplyAttributes();
    }

    public void ApplyAttributes()
    {
        var plane = PlayerPrefs.GetString(Utils.SelectedShip, "Ship_07");
        var pilot = PlayerPrefs.GetString(Utils.SelectedPilot, Utils.General);

        // Plane and pilot bonuses are looked up by name and added per stat.
        PlayerAttributes planeAtts = Utils.AttributBonusesByName[plane];
        PlayerAttributes pilotAtts = Utils.AttributBonusesByName[pilot];

        // A stored "1" under this key adds Utils.RegisteredBonus on top of the plane and pilot
        // sums.
        string registeredYet = PlayerPrefs.GetString("isrgst", "0");

        _attributes = new PlayerAttributes()
        {
            Barrage = planeAtts.Barrage + pilotAtts.Barrage,
            Health = planeAtts.Health + pilotAtts.Health,
            Energy = planeAtts.Energy + pilotAtts.Energy,
            Speed = planeAtts.Speed + pilotAtts.Speed,
        };

        if (registeredYet == "1")
        {
            _attributes.Barrage += Utils.RegisteredBonus.Barrage;
            _attributes.Health += Utils.RegisteredBonus.Health;
            _attributes.Speed += Utils.RegisteredBonus.Speed;
            _attributes.Energy += Utils.RegisteredBonus.Energy;
        }

        // Each stat grows by its attribute fraction. A speed attribute of 0.25 turns 0.05 into
        // 0.0625.
        HorizontalSpeed = HorizontalSpeed + HorizontalSpeed * _attributes.Speed;
        VerticleSpeed = VerticleSpeed + VerticleSpeed * _attributes.Speed;
        // Truncated back to int, so 10 with a speed of 0.25 gives 12.5, stored as 12.
        BulletSpeed = (int)(BulletSpeed + BulletSpeed * _attributes.Speed);

        Health = Health + Health * _attributes.Health;
        // AddHealth clamps to this and measures the 25% warning against it.
        HealthMax = Health;

        EnergyMax = EnergyMax + EnergyMax * _attributes.Energy;
        // Energy starts full at the scaled maximum.
        CurrentEnergyAmount = EnergyMax;

        BarrageMeterMax = BarrageMeterMax + BarrageMeterMax * _attributes.Barrage;
    }

    public Vector3 GetLookAtPosition()
    {
        // Also stores the result in LookAtPos.
        LookAtPos = transform.position + LookAtOffset;
        return LookAtPos;
    }

    /// <summary>
    /// The text appears only when not already electrified. Each hit resets the timer to the full
    /// ElectrifiedTimeMax instead of adding to it, and firing is skipped while electrified.
    /// </summary>
    public void BeginEMPEffect()
    {
        if (!_electrified)
        {
            _interface.AddText("Weapons disabled!", 0.15f);
        }
        _electrified = true;
        _electrifiedTimeRemaining = ElectrifiedTimeMax;
        ElectrifiedEffect.gameObject.SetActive(true);
    }

    /// <summary>
    /// A repeat hit resets the timer to OnFireTimeMax. The damage is taken straight from Health in
    /// FixedUpdate, so it bypasses AddHealth's shield check and low-health text.
    /// </summary>
    public void BeginFireEffect()
    {
        if (!_onFire)
        {
            _interface.AddText("Burning (DOT)", 0.15f);
        }
        _onFire = true;
        _onFireTimeRemaining = OnFireTimeMax;
        FireEffect.gameObject.SetActive(true);
    }

    public void BeginShieldEffect(float currentLootValue)
    {
        if(!_isShieldUp)
        {
            _interface.AddText("Shield On!", 0.15f);
        }
        // Pickups add to the remaining time, so shields stack. After expiry the value sits
        // slightly below zero, so the next pickup adds to that small negative remainder.
        _shieldTimeRemaining += currentLootValue;
        _isShieldUp = true;
        ShieldEffect.gameObject.SetActive(true);
    }

    void FixedUpdate()
    {
        // Distance builds up on every physics step whatever the level status is.
        _interface.DistanceTraveled += Time.deltaTime * VerticleSpeed;

        if (_levelController.CurrentStatus == LevelController.LevelStatuses.IntroSpaceMove)
        {
            PlayerOriginPos.z += VerticleSpeed * Time.deltaTime;

            // Closes 2% of the gap to the origin each step, so a 10 unit gap becomes 9.8.
            transform.position -= (transform.position - PlayerOriginPos) * 0.02f;


            // Rolls the ship by an angle proportional to its current x on every intro step.
            transform.Rotate(Vector3.forward,
                transform.position.x * 1.48f, Space.Self);

            // Play begins once the ship is less than 0.1 above the origin height.
            if ((transform.position.y - PlayerOriginPos.y) < 0.1)
            {
                _levelController.SetLevelStatus(LevelController.LevelStatuses.Play);
            }
        }

        if (_levelController.CurrentStatus == LevelController.LevelStatuses.Play)
        {
            // At zero or below, the else branch runs the death sequence.
            if (Health > 0)
            {
                CheckWeaponLevel();

                #region Controls code ==================================
                OnCheckPCButtons();

                ApplyTurbo();

                bool shoot = false;
                if (InitialScreenControls)
                {
                    // With a MovementLimit of 3.5 this is 1.75, which puts the target x at 0.
                    XControlPosition = MovementLimit * 0.5f;
                    InitialScreenControls = false;
                }

                // iOS / Android controls
                if (Application.platform == RuntimePlatform.IPhonePlayer ||
                    Application.platform == RuntimePlatform.Android)
                {
                    // Scaled by 60 times the step time, so at 60 steps per second each step adds
                    // about the raw tilt reading.
                    XTilt = (Input.acceleration.x * (60 * Time.deltaTime));


                    XControlPosition += XTilt;

                    if (XControlPosition > MovementLimit)
                        XControlPosition = MovementLimit;
                    else if (XControlPosition < 0)
                        XControlPosition = 0;

                    // Touch screen to shoot
                    if (Input.touches.Length > 0)
                        shoot = true;

                    // Rolls toward up to 90 degrees, reaching the full roll at a tilt of 0.5
                    // either way.
                    transform.rotation = Quaternion.Slerp(transform.rotation,
                        Quaternion.Euler(0, 0, 90 * Mathf.Clamp(-Input.acceleration.x * 2, -1, 1)), Time.deltaTime / 0.1f);

                }
                else // Other platforms
                {
                    // Fire button to shoot
                    shoot = Input.GetButton("Fire1");

                    if (Input.GetKey(KeyCode.LeftArrow))
                    {
                        // A fixed 0.3 per step, independent of step time.
                        XControlPosition -= 0.3f;
                        _moveDirection = -1;
                    }
                    else if (Input.GetKey(KeyCode.RightArrow))
                    {
                        XControlPosition += 0.3f;
                        _moveDirection = 1;
                    }
                    else
                    {
                        _moveDirection = 0;
                    }

                    if (XControlPosition > MovementLimit)
                        XControlPosition = MovementLimit;
                    else if (XControlPosition < 0)
                        XControlPosition = 0;


                    if (_moveDirection == 1)
                    {
                        // A blend factor of step time over 0.25 gives 0.08 per step at a 0.02
                        // step.
                        transform.rotation = Quaternion.Slerp(transform.rotation, _turnRight, Time.deltaTime / 0.25f);
                    }
                    else if (_moveDirection == -1)
                    {
                        transform.rotation = Quaternion.Slerp(transform.rotation, _turnLeft, Time.deltaTime / 0.25f);
                    }
                    else
                    {
                        transform.rotation = Quaternion.Slerp(transform.rotation, _originRotation, Time.deltaTime / 0.25f);
                    }
                }
                // Target x is XControlPosition minus half the limit, in world x. With x at 0,
                // target 1.75, HorizontalSpeed 0.05 and full ease, the ship moves 0.0875 this
                // step.
                transform.position -= new Vector3((transform.position.x -
                 (XControlPosition - MovementLimit * 0.5f)) * HorizontalSpeed * EaseControlFromIntro, 0, 0);

                #endregion

                // Constant forward motion, which turbo raises through VerticleSpeed.
                transform.position += new Vector3(0, 0, VerticleSpeed * Time.deltaTime);

                // Hard clamp around the origin, applied after steering.
                if (transform.position.x > PlayerOriginPos.x + MovementLimit)
                    transform.position = new Vector3(PlayerOriginPos.x + MovementLimit, transform.position.y, transform.position.z);

                if (transform.position.x < PlayerOriginPos.x - MovementLimit)
                    transform.position = new Vector3(PlayerOriginPos.x - MovementLimit, transform.position.y, transform.position.z);

                // Ease the control from left to right
                if (EaseControlFromIntro < 1)
                {
                    EaseControlFromIntro += 0.01f;
                }

                // Shooting code ==============================================

                #region Weapon ability timer
                if (ShotCoolDownCount > 0)
                {
                    // A shot in any pattern makes the ship wait ShotCoolDown steps before the next
                    // firing check.
                    ShotCoolDownCount--;
                }
                else
                {
                    if (_laserCooldownRemaining > 0) _laserCooldownRemaining -= Time.deltaTime;

                    if (shoot && !_electrified)
                    {
                        // Barrage readiness is only updated here, while fire is held and weapons
                        // are not disabled.
                        CheckBarrageStatus();

                        // Strictly greater, so energy exactly equal to the cost does not fire.
                        if (CurrentEnergyAmount > EnergyUsePerShot)
                        {
                            CurrentEnergyAmount -= EnergyUsePerShot;

                            // WeaponLevel 5 and above falls to default, which adds tracking shots
                            // to the standard and middle ones.
                            switch (WeaponLevel)
                            {
                                default:
                                    StandardShot();
                                    MiddleShot();
                                    TrackingShot();
                                    break;
                                case 1:
                                    StandardShot();
                                    break;
                                case 2:
                                    StandardShot();
                                    MiddleShot();
                                    break;
                                case 3:
                                    StandardShot();
                                    MiddleShot();
                                    BounceShot();
                                    break;
                                case 4:
                                    StandardShot();
                                    BounceShot();
                                    GiantLaserShot();
                                    break;
                            }

                            if (BarrageMeterCount < BarrageMeterMax)
                            {
                                // One point per firing step, however many bullets the pattern
                                // spawned.
                                BarrageMeterCount++;
                            }
                        }
                    }
                }
                #endregion

                // Recharge is per second and runs whether or not the ship fired. The result is
                // clamped to 0..EnergyMax.
                CurrentEnergyAmount += EnergyRechargePerSecond * Time.deltaTime;

                if (CurrentEnergyAmount > EnergyMax)
                    CurrentEnergyAmount = EnergyMax;

                if (CurrentEnergyAmount < 0)
                    CurrentEnergyAmount = 0;


                #region Special effect timers =================================
                // Special effect ability timers
                if (_electrified)
                {
                    _electrifiedTimeRemaining -= Time.deltaTime;
                    // Each effect ends on the first step its timer drops below zero, and its
                    // visual is hidden then.
                    if (_electrifiedTimeRemaining < 0)
                    {
                        _electrified = false;
                        ElectrifiedEffect.gameObject.SetActive(false);
                    }
                }

                if (_onFire)
                {
                    _onFireTimeRemaining -= Time.deltaTime;
                    if (_onFireTimeRemaining < 0)
                    {
                        _onFire = false;
                        FireEffect.gameObject.SetActive(false);
                    }
                    else
                    {
                        // Two damage per second by default, applied only while the fire timer is
                        // still positive.
                        Health -= DamagePerSecond * Time.deltaTime;
                    }
                }

                if (_isShieldUp)
                {
                    _shieldTimeRemaining -= Time.deltaTime;
                    if (_shieldTimeRemaining < 0)
                    {
                        _isShieldUp = false;
                        ShieldEffect.gameObject.SetActive(false);
                    }
                }
                #endregion
            }
            else
            {
                #region Plane dying code ================================
                // Player's ship is destroyed!
                _levelController.SetLevelStatus(LevelController.LevelStatuses.End);
                // The level is set to End before the debris, ship model and explosion are spawned.
                _playerShip.gameObject.SetActive(false);
                // Debris spawns one unit to the left, is turned 180 degrees and pushed up and
                // back, then removed after 3 seconds.
                var debrisScene = Instantiate(Debris, transform.position + new Vector3(-1f, 0, 0), transform.rotation) as Transform;
                debrisScene.Rotate(Vector3.up, 180, Space.Self);
                debrisScene.rigidbody.AddForceAtPosition(new Vector3(0, 300, -300), transform.position);
                Destroy(debrisScene.gameObject, 3f);
                // The destroyed model matching the chosen ship gets a push and is removed after 3
                // seconds. The explosion below is not destroyed here.
                var shipGib = (Transform)Instantiate(PlaneGib, transform.position + new Vector3(0, 0, 0), transform.rotation);
                shipGib.Rotate(Vector3.up, 0, Space.Self);
                shipGib.rigidbody.AddForceAtPosition(new Vector3(20, 20, 30), transform.position + new Vector3(5, 0, 0));
                Destroy(shipGib.gameObject, 3f);

                Instantiate(ExplosionObject,
                       transform.position + new Vector3(0, 0, 0), transform.rotation);

                #endregion
            }
        }
    }

    void StandardShot()
    {
        // Shoot moves a bullet left by its offset in the bullet's own space, so -0.8 lands on the
        // right and 0.8 on the left.
        Shoot(-0.8f, _tempOffset, transform.rotation, BulletObject, BulletSpeed);
        Shoot(0.8f, _tempOffset, transform.rotation, BulletObject, BulletSpeed);
    }

    void BounceShot()
    {
        // Centred bullet turned 15 degrees alternately each way.
        Shoot(0f, _tempOffset, _bounceDirection ? leftRotation : rightRotation, BulletObject, BulletSpeed);
        _bounceDirection = !_bounceDirection;
    }

    void GiantLaserShot()
    {
        if (_laserCooldownRemaining <= 0)
        {
            // Half bullet speed. It fires at most once per LaserRechargeTime, shared with
            // TrackingShot.
            Shoot(0f, _tempOffset, transform.rotation, LaserBulletObject, BulletSpeed * 0.5f);
            _laserCooldownRemaining = LaserRechargeTime;
        }
    }

    void TrackingShot()
    {
        if (_laserCooldownRemaining <= 0)
        {
            // Three quarters of bullet speed, limited by the same laser cooldown.
            Shoot(0f, _tempOffset, transform.rotation, TrackingBulletObject, BulletSpeed * 0.75f);
            _laserCooldownRemaining = LaserRechargeTime;
        }
    }

    void MiddleShot()
    {
        Shoot(0f, _tempOffset, transform.rotation, BulletObject, BulletSpeed);
    }

    void CheckBarrageStatus()
    {
        // Enables the button once the meter is full and no barrage is running, and shows the text
        // only on that change. Otherwise it forces the button off.
        if (BarrageMeterCount >= BarrageMeterMax && !_isBarrageRunning)
        {
            if (!BarrageButton.isEnabled)
            {
                BarrageButton.isEnabled = true;
                _interface.AddText("Barrage Ready!", 0.1f);
            }
        }
        else
        {
            if (BarrageButton.isEnabled)
            {
                BarrageButton.isEnabled = false;
            }
        }
    }

    void ApplyTurbo()
    {
        // Turbo triples the base forward speed.
        float turboSpeed = _verticalSpeedBase * 3;

        if (_turboTimeRemaining > 0)
        {
            if (TurboButton.isEnabled)
            {
                TurboButton.isEnabled = false;
            }

            _turboTimeRemaining -= Time.deltaTime;
            VerticleSpeed = turboSpeed;

            if (VerticleSpeed > turboSpeed)
            {
                VerticleSpeed = turboSpeed;
            }

            if (EngineSize < EngineSizeMax)
            {
                // Engines grow 5 start-size units per second until they reach EngineSizeMax.
                EngineSize += 5f * Time.deltaTime;
                for (int i = 0; i < Engines.Length; i++)
                {
                    Engines[i].startSize = EngineSize;
                }
            }

            if (_turboTimeRemaining < 0)
            {
                // Set on the step where the remaining time crosses below zero. The next step takes
                // the else branch and counts this down.
                _turboCooldownRemaining = TurboCooldown;
            }
        }
        else
        {
            // Start timer for cooldown
            if (_turboCooldownRemaining > 0)
            {
                _turboCooldownRemaining -= Time.deltaTime;
            }
            else
            {
                if (!TurboButton.isEnabled)
                {
                    TurboButton.isEnabled = true;
                    // Reached once the cooldown is used up, which re-enables the button.
                    _interface.AddText("Turbo Ready!", 0.1f);
                }
            }

            if (EngineSize > EngineSizeOriginal)
            {
                EngineSize -= 5f * Time.deltaTime;
                for (int i = 0; i < Engines.Length; i++)
                {
                    Engines[i].startSize = EngineSize;
                }
            }
            else
            {
                // At or below the original size the engines are pinned to it.
                for (int i = 0; i < Engines.Length; i++)
                {
                    Engines[i].startSize = EngineSizeOriginal;
                }
            }

            if (VerticleSpeed > _verticalSpeedBase)
            {
                // Slows by the turbo speed per second. With a base of 3 and turbo of 9, the ship
                // is back to base in about two thirds of a second, then snapped exactly.
                VerticleSpeed -= turboSpeed * Time.deltaTime;
            }
            else
            {
                VerticleSpeed = _verticalSpeedBase;
            }

        }
    }

    /// <summary>
    /// sideOffset moves the bullet sideways in its own space after spawning; spawnOffset is added
    /// to the spawn point in world space.
    /// </summary>
    private void Shoot(float sideOffset, Vector3 spawnOffset, Quaternion rotation, ObjectPool.PoolableObjectType bulletObject, float bulletSpeed)
    {
        // Spawns half a unit ahead of the ship plus spawnOffset, facing the given rotation.
        BulletObjectCopy = ObjectPool.instance.GetObjectForType(bulletObject,
            transform.position + Vector3.forward * 0.5f + spawnOffset, rotation);
        BulletObjectCopy.transform.Translate(Vector3.left * sideOffset);

        if (MuzzleObject)
        {
            // One muzzle flash 0.15 behind each bullet. It is not destroyed here.
            Instantiate(MuzzleObject,
                BulletObjectCopy.transform.position - Vector3.forward * .15f,
                BulletObjectCopy.transform.rotation);
        }

        Bullet bullet = BulletObjectCopy.GetComponent<Bullet>();
        bullet.BulletSource = Bullet.BulletSourceType.Light;
        // Pooled bullets get their source type and speed set on every reuse.
        bullet.CurrentSpeed = bulletSpeed;
        // Every bullet resets the shared cooldown, barrage bullets included.
        ShotCoolDownCount = ShotCoolDown;
    }

    /// <summary>
    /// Shakes the camera for 100 to 200, then fires a volley every 0.25 seconds. Each volley is
    /// eight bullets at side offsets -1 to 0.75 in 0.25 steps, each with a random height, so 50
    /// volleys take about 12.5 seconds. Without BarrageObject the loop ends after the first wait.
    /// </summary>
    IEnumerator ShootBarrage()
    {
        BarrageCount = 0;
        _isBarrageRunning = true;

        // Shake Camera
        Camera.main.GetComponent<CameraController>().Shake = (int)(100f * Random.value + 100);

        while (BarrageCount < ShotsPerBarrage)
        {
            yield return StartCoroutine(WaitAndDelay(.25f));
            if (BarrageObject)
            {
                for (float i = -1; i < 1f; i += .25f)
                {
                    _tempOffset.y = Random.Range(-.5f, .5f);
                    Shoot(i, _tempOffset, transform.rotation, BulletObject, BulletSpeed);
                }
                _tempOffset.y = 0;
                BarrageCount++;
            }
            else
            {
                BarrageCount = ShotsPerBarrage;
            }
        }
        // Emptying the meter here means a new barrage needs a full refill.
        BarrageMeterCount = 0;
        _isBarrageRunning = false;
    }

    IEnumerator WaitAndDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

    }

    /// <summary>
    /// While shielded, damage (negative values) is ignored but healing still applies. The
    /// low-health text fires once below 25% of HealthMax, which is 150 for a HealthMax of 600.
    /// </summary>
    public void AddHealth(int currentLootValue)
    {
        if (_isShieldUp && currentLootValue < 0) return;
        Health += currentLootValue;

        float healthCheck = (HealthMax * 0.25f);

        if (Health < healthCheck && !ShowedLowHealth)
        {
            _interface.AddText("Health Low", 0.25f);
            ShowedLowHealth = true;
        }
        else if (Health > healthCheck)
        {
            ShowedLowHealth = false;
        }

        // Only the upper bound is clamped. Zero or below is handled by FixedUpdate.
        if (Health >= HealthMax)
        {
            Health = HealthMax;
        }
    }

    public float GetZPosition()
    {
        return transform.position.z;
    }

    public Vector3 GetPlayerPosition()
    {
        return transform.position;
    }
    public Vector3 GetPlayerPositionZ()
    {
        // The ship's z with x and y zeroed.
        return new Vector3(0, 0, transform.position.z);
    }

    /// <summary>
    /// Upgrades at most one level per call, when the score reaches 5000 times the level squared:
    /// 5000 for level 2, 20000 for level 3, 45000 for level 4 and 80000 for level 5.
    /// </summary>
    public void CheckWeaponLevel()
    {
        if (WeaponLevel < WeaponLevelMax)
        {
            if (_interface.GetScore() > 0 &&
                (_interface.GetScore() / (WeaponLevel * 5000) >= WeaponLevel))
            {
                WeaponLevel++;
                _interface.AddAchievementText("Weapons Upgraded (Level " + WeaponLevel + ")", 0.5f);
            }
        }
    }
}
