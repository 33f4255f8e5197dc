/*
 * Drives a physics car from input flags. Update samples ground, air and facing state, fires the
 * gun automatically at enemies ahead, and runs the combo and stall timers. FixedUpdate spends
 * boost and gas fuel to push the body and power the wheel joint motors. AssignProperty must run
 * first: it loads upgrade values, clears rigidbody constraints and fetches the UI that OnEnable
 * and the update loops write gauges to. Child colliders pass hits to OnCollision and OnTrigger,
 * which break obstacles, count enemy combos, apply knockback, collect bonuses and release an armed
 * part drop. About two seconds of near-standstill on the ground ends the game and disables this
 * component.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CarProperty))]
public class CarControl : MonoBehaviour
{
    /// <summary>
    /// Scaled by the fixed time step and halved in the air, so 100 at a 0.02 s step gives an
    /// angular velocity of 2 degrees per second per unit of input.
    /// </summary>
    [SerializeField] private float _rotSpeed = 100;
    [SerializeField] private AudioSource _audioEngine;
    [SerializeField] private AudioSource _audioGun;
    [SerializeField] private AudioSource _audioBoost;
    [SerializeField] private Rigidbody2D _centerRigid;
    [SerializeField] private Rigidbody2D _bodyRigid;
    [SerializeField] private PhysicsMaterial2D _wheelPhysics;
    [SerializeField] private BoostEffect _boostEffect;
    [SerializeField] private GunEffect _gunEffect;
    [SerializeField] private DropPartControl _dropPart;
    [SerializeField] private MagnetManager _magnet;
    [SerializeField] private BoxCollider2D _checkAirCol;

    [Header("Wheels")]
    [SerializeField] private Collider2D[]       _wheels;
    [SerializeField] private WheelJoint2D[]     _wheelJoints;
    [SerializeField] private LayerMask          _whatIsGround;
    [SerializeField] private LayerMask          _whatIsEnemy;
    /// <summary>
    /// One struct reused for every wheel joint; the joints hold their own copy, so it is reassigned
    /// after each change.
    /// </summary>
    private JointMotor2D            _jointMotor = new JointMotor2D();
    /// <summary>
    /// Only set in AssignProperty; OnEnable and both update loops dereference it.
    /// </summary>
    private UIController            _ui;

    private Rigidbody2D[] _rigidWheels;
    private Vector3 _direction;
    /// <summary>
    /// Normal under the first wheel found touching ground; it keeps its last value while airborne.
    /// </summary>
    private Vector3 _groundDirection;
    private bool _isOnAir;
    private bool _isGrounded;
    private bool _isFacingRight;

    private bool _isAccelerate;
    private bool _isBoosting;
    private bool _isDropPart;
    private bool _isShaking;

    /// <summary>
    /// Becomes the wheel motor speed once AssignProperty subtracts the gear increment times 100.
    /// </summary>
    private float _maxSpeed = 20;
    private float _maxBoost = 120;

    private float _maxSpeedInc = 1;
    private float _maxBoostInc = 120;

    private float _boostFuel;
    private float _gasFuel;
    private float _currentFuel;
    private float _currentSpeed = 20;
    private float _currentBoostFuel;
    private float _currentSpeedInc = 1;
    private float _engine;
    private float _zombieKit;
    private float _rotation;

    private float _dirSpeed = 2;
    /// <summary>
    /// Seconds of ground standstill left before game over; reset to 2 whenever the car moves.
    /// </summary>
    private float _timeOut  = 2;

    /// <summary>
    /// Cooldown during which combos are discarded; starting at 5 ignores combos for the first 5
    /// seconds.
    /// </summary>
    private float _amazingWaitTime = 5;
    /// <summary>
    /// Opened at 0.5 s by the first enemy hit; later hits add to the count only while it is above
    /// zero.
    /// </summary>
    private float _zombieComboTime;
    private int _bulletCount;
    private int _zombieCombo;

    private int _coinEarn;

    public int CoinEarn
    {
        get { return _coinEarn; }
    }

    public float CurrentFuel
    {
        get { return _currentFuel; }
    }

    public float CurrentBoostFuel
    {
        get { return _currentBoostFuel; }
    }

    public int BulletCount
    {
        get { return _bulletCount; }
    }

    public Vector2 RigidPos
    {
        get { return _bodyRigid.position; }
    }

    public float MaxBoost
    {
        get { return _boostFuel; }
    }

    public float MaxFuel
    {
        get { return _gasFuel; }
    }

    public float CurrentSpeed
    {
        // Squared velocity over 10, not plain speed: a velocity of 20 reads 400 / 10 = 40, which
        // gauges map from 0–120 to about 0.33.
        get { return _bodyRigid.velocity.sqrMagnitude / 10; }
    }

    public bool BoostUp
    {
        get { return _isBoosting; }
        set { _isBoosting = value; }
    }

    public bool SpeedUp
    {
        get { return _isAccelerate; }
        set { _isAccelerate = value; }
    }

    public float Rotation
    {
        get { return _rotation; }
        set { _rotation = value; }
    }

    public void StartBoost()
    {
        // Needs boost fuel to start; the _isShaking flag keeps repeated calls from stacking shake
        // requests.
        if (_currentBoostFuel > 0 && _boostEffect != null)
        {
            _boostEffect.StartBoost();
            _audioBoost.Play();

            if (!_isShaking)
            {
                _isShaking = true;
                GameController.Instance.StartShaking();
            }
        }
    }

    public void StopBoost()
    {
        if (_boostEffect != null)
        {
            _boostEffect.StopBoost();
            _audioBoost.Stop();
            _audioEngine.Play();

            if (_isShaking)
            {
                _isShaking = false;
                GameController.Instance.StopShaking();
            }
        }
    }

    public void AssignProperty(CarProperty property)
    {
        _maxSpeed               = property.MaxSpeed;
        _maxSpeedInc            = property.SpeedInc;
        // With MaxSpeed 20 and SpeedInc 1 the motor speed becomes 20 − 100 = −80, the same sign
        // MoveToTarget uses while the car is left of its target.
        _maxSpeed               -= _maxSpeedInc * 100;

        _maxBoost               = property.MaxBoost;
        _maxBoostInc            = property.BoostInc;

        _bulletCount            = (int)property.Bullet;

        // Fuel drains one unit per second of fixed time, so these upgrade values are seconds of
        // use.
        _currentBoostFuel       = _boostFuel        = property.BoostFuel;
        _currentFuel            = _gasFuel          = property.GasFuel;
        _engine                 = property.Engine;
        _zombieKit              = property.ZombieKit;

        // Writes friction into the referenced material asset, so every collider using that
        // material gets the new value.
        _wheelPhysics.friction  = property.Wheels;

        // Clears constraints on every wheel, the body and the center, so whatever constraints they
        // started with hold until this runs.
        _rigidWheels = new Rigidbody2D[_wheels.Length];
        for (int i = 0; i < _wheels.Length; i++)
        {
            _rigidWheels[i] = _wheels[i].GetComponent<Rigidbody2D>();
            _rigidWheels[i].constraints = RigidbodyConstraints2D.None;
        }

        _bodyRigid.constraints = RigidbodyConstraints2D.None;
        _centerRigid.constraints = RigidbodyConstraints2D.None;

        _ui                 = MonoSingleton<UIController>.Instance;
        _ui.Bullet          = _bulletCount;
    }

    /// <summary>
    /// Powers every wheel motor at −1000 each frame until the body's x reaches the target, then
    /// brakes through CarStop, which also shows the mission UI.
    /// </summary>
    public IEnumerator MoveToTarget(Transform target)
    {
        while (true)
        {
            if (_bodyRigid.position.x < target.position.x)
            {
                _jointMotor.motorSpeed = -1000f;
                _jointMotor.maxMotorTorque = 10000f;
                for (int i = 0; i < _wheelJoints.Length; i++)
                {
                    _wheelJoints[i].useMotor = true;
                    _wheelJoints[i].motor = _jointMotor;
                }
                yield return null;
            }
            else
            {
                CarStop();
                break;
            }
        }
    }

    /// <summary>
    /// Brakes by engaging the motors at speed 0 with high torque rather than releasing them.
    /// </summary>
    public void CarStop(bool displayMission = true)
    {
        _audioEngine.Stop();
        _audioBoost.Stop();

        _jointMotor.motorSpeed = 0f;
        _jointMotor.maxMotorTorque = 10000f;

        for (int i = 0; i < _wheelJoints.Length; i++)
        {
            _wheelJoints[i].useMotor    = true;
            _wheelJoints[i].motor       = _jointMotor;
        }

        if (displayMission)
            MonoSingleton<UIController>.Instance.MissionUI.SetActive(true);
    }

    /// <summary>
    /// Only arms a drop; the part falls on the next obstacle or explosion hit through SetDrop, and
    /// repeated calls before then still give one drop.
    /// </summary>
    public void DropPart()
    {
        _isDropPart = true;

    }
    private void SetDrop()
    {
        if (_isDropPart)
        {
            _isDropPart = false;

            if (_dropPart != null)
            {
                _dropPart.Drop(this);
            }

        }
    }

    /// <summary>
    /// Uses _ui from AssignProperty, so properties must be assigned before the component is
    /// enabled.
    /// </summary>
    private void OnEnable()
    {
        _audioEngine.Play();
        _ui.fuelGauge.CurrentValue = Mathf.InverseLerp(0, MaxFuel, CurrentFuel);
        _ui.speedGauge.CurrentValue = Mathf.InverseLerp(0, 120, CurrentSpeed);
        _ui.speedGauge.CurrentText = Mathf.InverseLerp(0, 120, CurrentSpeed);
        _ui.boostGauge.CurrentValue = Mathf.InverseLerp(0, MaxBoost, CurrentBoostFuel);
    }

    private void OnDisable()
    {
        if (_boostEffect != null)
            _boostEffect.StopBoost();
        _audioBoost.Stop();
        _audioEngine.Stop();
    }

    void Update()
    {
        _isGrounded         = IsGrounded();
        _isFacingRight      = IsFacingRight();
        // A zero-distance, unrotated box cast acts as an overlap test; no ground overlap counts as
        // airborne.
        _isOnAir            = !Physics2D.BoxCast(_checkAirCol.transform.position, _checkAirCol.size, 0, Vector2.right, 0, _whatIsGround);

        // Each frame with ammo, a 3 by 1 box swept 15 units along the center body's right axis,
        // converted into its parent's space, looks for enemy-layer colliders.
        if (_bulletCount > 0)
        {
            Vector2 fireDirection = _centerRigid.transform.parent.InverseTransformDirection(_centerRigid.transform.right).normalized;
            RaycastHit2D hit = Physics2D.BoxCast(_centerRigid.position, new Vector2(3, 1), 0, fireDirection, 15, _whatIsEnemy);
            if (hit.collider)
            {
                // Any hit spends a bullet, even when no IObstacle is found and nothing is shot.
                _bulletCount--;
                var obstacle = hit.collider.GetComponentInParent<IObstacle>();
                
                if (obstacle != null)
                {
                    _gunEffect.Shot();
                    _audioGun.Play();
                    obstacle.Destroy(_direction * -10);
                }
                
                MonoSingleton<UIController>.Instance.Bullet = _bulletCount;
                if (_bulletCount <= 0)
                {
                    MonoSingleton<UIController>.Instance.Warning.OutOfAmmo();
                }
            }
        }

        _ui.speedGauge.CurrentValue = Mathf.InverseLerp(0, 120, CurrentSpeed);
        _ui.speedGauge.CurrentText = Mathf.InverseLerp(0, 120, CurrentSpeed);

        ZombeComboTime();
        CheckTimeOut();

        UpdateAudioEngine(_audioEngine);
    }

    /// <summary>
    /// When the 0.5 s window closes, exactly 3, 4 or 5 hits call Woa, Amazing or Awesome and
    /// restart the 5 s cooldown; other counts are dropped. Example: three boosted enemy hits within
    /// 0.5 s of the first give 3, so Woa.
    /// </summary>
    void ZombeComboTime()
    {
        if (_amazingWaitTime > 0)
        {
            _amazingWaitTime -= Time.deltaTime;
            _zombieComboTime = 0;
            _zombieCombo = 0;
            return;
        }

        if (_zombieComboTime > 0)
        {
            _zombieComboTime -= Time.deltaTime;
        }
        else
        {
            if (_zombieCombo > 0)
            {
                if (_zombieCombo == 3)
                {
                    _amazingWaitTime = 5;
                    _zombieComboTime = 0;
                    _zombieCombo = 0;
                    GameController.Instance.Woa();
                }

                else
                if (_zombieCombo == 4)
                {
                    _amazingWaitTime = 5;
                    _zombieComboTime = 0;
                    _zombieCombo = 0;
                    GameController.Instance.Amazing();
                }
                else
                if (_zombieCombo == 5)
                {
                    _amazingWaitTime = 5;
                    _zombieComboTime = 0;
                    _zombieCombo = 0;
                    GameController.Instance.Awesome();
                }
            }
            _zombieComboTime = 0;
        }
    }

    void CheckTimeOut()
    {
        // Truncation treats CurrentSpeed below 1, a velocity under about 3.16, as stopped.
        if (Mathf.Abs((int)CurrentSpeed) == 0)
        {
            // The countdown pauses while airborne, so time in the air never counts toward a stall.
            if (!_isOnAir)
                _timeOut -= Time.deltaTime;
        }
        else
            _timeOut = 2;
    
        if (_timeOut <= 0)
        {
            // Stops without the mission UI; disabling halts Update and FixedUpdate, and OnDisable
            // stops the audio.
            GameController.Instance.GameOver();

            CarStop(false);
            BoostUp = false;
            enabled = false;
        }
    }

    void UpdateAudioEngine(AudioSource audio)
    {
        // Pitch runs from 1 at rest to 3.5 at CurrentSpeed 120 or above; 40 gives about 1.83.
        audio.pitch = 1 + Mathf.Clamp(CurrentSpeed, 0, 120) / 48;
    }

    float GetRepeatAngle()
    {
        // Wraps rotation into [−180, 180): 200 degrees gives Repeat(380, 360) − 180 = −160.
        return Mathf.Repeat(_bodyRigid.rotation + 180, 360) - 180;
    }

    bool IsFacingRight()
    {
        float angle = GetRepeatAngle();
        // So 200 degrees, read as −160, counts as facing left.
        return angle <= 90 && angle >= -90;
    }

    private void FixedUpdate()
    {
        if (_isBoosting)
        {
            if (_currentBoostFuel > 0)
            {
                _currentBoostFuel -= Time.fixedDeltaTime;
                if (!_isGrounded)
                {
                    Vector2 velo = _bodyRigid.velocity;
                    // Aims at velocity plus a unit nudge toward the facing side, giving a target
                    // angle even when velocity is near zero.
                    float direction = Vector2.SignedAngle(Vector2.right, velo + (_isFacingRight ? Vector2.right : -Vector2.right));
                    _bodyRigid.MoveRotation(Mathf.LerpAngle(_bodyRigid.rotation, direction, _dirSpeed * Time.fixedDeltaTime));
                }
                else
                {
                    // Turning the normal 90 degrees about the back axis maps a flat (0, 1) to (1,
                    // 0) facing right or (−1, 0) facing left, along the slope.
                    _direction = Quaternion.AngleAxis( (_isFacingRight ? 90 : -90 ), Vector3.back) * _groundDirection;
                    _bodyRigid.MoveRotation(Mathf.Lerp(_bodyRigid.rotation, Vector2.SignedAngle(Vector2.right, _direction), _dirSpeed * Time.fixedDeltaTime));
                }

                // With _maxBoost 120, force stops once squared speed reaches 1200, a speed of
                // about 34.6.
                if (_bodyRigid.velocity.sqrMagnitude < _maxBoost * 10)
                {
                    // _direction is only recomputed on the ground, so in the air the push follows
                    // the last ground direction.
                    _bodyRigid.AddForce(_direction * _maxBoostInc * 10);
                }
                _ui.boostGauge.CurrentValue = Mathf.InverseLerp(0, MaxBoost, CurrentBoostFuel);
                if (_currentBoostFuel <= 0)
                {
                    StopBoost();
                    _ui.Warning.OutOfBoost();
                }
            }
        }
        if (_isAccelerate && _currentFuel > 0)
        {
            _currentFuel -= Time.fixedDeltaTime;
            _jointMotor.motorSpeed = _maxSpeed;
            _jointMotor.maxMotorTorque = 10000f;

            for (int i = 0; i < _wheelJoints.Length; i++)
            {
                _wheelJoints[i].useMotor    = true;
                _wheelJoints[i].motor       = _jointMotor;
            }
            _ui.fuelGauge.CurrentValue = Mathf.InverseLerp(0, MaxFuel, CurrentFuel);
            if (_currentFuel <= 0)
            {
                _ui.Warning.OutOfFuel();
            }
        }
        else
        {
            for (int i = 0; i < _wheelJoints.Length; i++)
            {
                _wheelJoints[i].useMotor = false;
            }
        }

        // While boost fuel lasts, rotation input is ignored.
        if (_isBoosting && _currentBoostFuel > 0)
            return;
        if (Rotation != 0)
        {
            float rotSpeed = (_isOnAir) ? _rotSpeed / 2 : _rotSpeed;

            if (!_isOnAir)
            {
                // On the ground, input only applies while the spin is under 100, so stronger
                // contact spins are not overwritten.
                if (Mathf.Abs(_centerRigid.angularVelocity) < 100)
                {
                    _centerRigid.angularVelocity = -Rotation * rotSpeed * Time.fixedDeltaTime;
                }
            }
            else
            {
                _centerRigid.angularVelocity = -Rotation * rotSpeed * Time.fixedDeltaTime;
            }
        }
    }

    /// <summary>
    /// Wheels are checked in array order and the first within its radius plus 0.1 of ground
    /// supplies the normal; false leaves _groundDirection unchanged.
    /// </summary>
    bool IsGrounded()
    {
        for (int i = 0; i < _wheels.Length; i++)
        {
            if (Physics2D.OverlapCircle(_wheels[i].transform.position, _wheels[i].bounds.extents.x + 0.1f, _whatIsGround))
            {
                RaycastHit2D hit = Physics2D.CircleCast(_wheels[i].transform.position, _wheels[i].bounds.extents.x + 0.1f, Vector2.down, 0, _whatIsGround);

                _groundDirection = hit.normal;
                return true;
            }
        }
        return false;
    }

    public void OnCollision(Collision2D other)
    {
        if (other.collider.tag.Equals("Obstacle") || other.collider.tag.Equals("Enemy"))
        {
            var obstacle = other.collider.GetComponentInParent<IObstacle>();
            if (obstacle != null)
            {
                SetDrop();
                // Without active boost the car is pushed along its body axis, away from its facing
                // side, by BreakForce × 1000.
                if (!_isBoosting || (_isBoosting && _currentBoostFuel <= 0))
                {
                    int dir = (_isFacingRight) ? -1 : 1;
                    _bodyRigid.AddForce(_bodyRigid.transform.parent.InverseTransformDirection(_bodyRigid.transform.right).normalized * (dir * obstacle.BreakForce * 1000));
                }
                // Only enemies hit during an active boost feed the combo; the first opens the
                // window and later ones inside it add one.
                if (other.collider.tag.Equals("Enemy") && _isBoosting && _currentBoostFuel > 0)
                {
                    if (_zombieComboTime > 0)
                    {
                        _zombieCombo += 1;
                    }
                    else
                    {
                        _zombieComboTime = 0.5f;
                        _zombieCombo = 1;
                    }
                }
                obstacle.Destroy(other.relativeVelocity);
            }
        }
        else if (other.collider.tag.Equals("Explosion"))
        {
            var obstacle = other.collider.GetComponentInParent<IObstacle>();
            if (obstacle != null)
            {
                obstacle.Destroy(other.relativeVelocity);
                SetDrop();
            }
        }
    }

    /// <summary>
    /// Handles only the first bonus type found; nothing caps fuel or boost at their maxima, and
    /// InverseLerp keeps the gauge at 1.
    /// </summary>
    public void OnTrigger(Collider2D other)
    {
        var cb = other.GetComponent<CoinBonus>();
        if (cb != null)
        {
            _coinEarn += cb.moneyEarn;
            cb.Destroy();
            return;
        }

        var fb = other.GetComponent<FuelBonus>();
        if (fb != null)
        {
            _currentFuel += fb.fuelEarn;
            _ui.fuelGauge.CurrentValue = Mathf.InverseLerp(0, MaxFuel, CurrentFuel);
            fb.Destroy();
            return;
        }

        var bb = other.GetComponent<BoostBonus>();
        if (bb != null)
        {
            _currentBoostFuel += bb.boostEarn;
            _ui.boostGauge.CurrentValue = Mathf.InverseLerp(0, MaxBoost, CurrentBoostFuel);
            bb.Destroy();
            return;
        }

        var mb = other.GetComponent<MagnetBonus>();
        if (mb != null)
        {
            if (_magnet != null)
            {
                _magnet.StartMagnet(mb.duration);
            }
            mb.Destroy();
            return;
        }
    }
}
