/*
 * Moves one player's rigidbody from that player's input, with its own gravity, jumping, timed
 * speed bonus, slow and stun, and feeds the animation component. Update reads input unless
 * movement is off or the game is paused, advances the effect timers and pushes the animation
 * values. FixedUpdate then applies gravity, velocity, facing and any pending jump, using the
 * values Update stored. Speed changes are always recomputed from the base speed captured at Start,
 * so effects can start and expire without drifting. Other code can freeze movement, switch gravity
 * off or impose a movement vector through the public methods.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour, IEntiyState
{
    private PlayerConfig config;
    private PlayerStandardAnim anim;

    [SerializeField] private LayerMask jumpMask;
    private Rigidbody rigibody;
    private CapsuleCollider collide;

    private Vector3 movement = Vector3.zero;
    private Quaternion rotation;

    private bool canMove = true;
    private bool isGravity = true;
    private float horizontalSpeed;
    private float verticalSpeed;
    private float horizontalTurn;

    private float distToGround; // distance du joueur au ground

    /// <summary>
    /// Vertical speed, in either direction, above which the landing flag is cleared so the next
    /// ground contact can play the landing animation again.
    /// </summary>
    [SerializeField]
    private float landingStartValue = 8f;

    private bool landing;
    private bool isMoving;
    private bool isJumping;
    /// <summary>
    /// Set together with isJumping when a jump starts. isJumping is cleared once the force is
    /// applied, while canJumping stays set until the landing collision clears it.
    /// </summary>
    private bool canJumping;

    private float speedBonusDuration;
    private float speedBonusTimer;
    private float speedBonusValue;
    private float speedMalusDuration;
    private float speedMalusTimer;
    private float speedMalusValue;

    private float stunDuration;
    private float stunTimer;
    private float speedBlend = 3f;
    /// <summary>
    /// Base speed read from config at Start; every speed recomputation starts from it.
    /// </summary>
    private float tempSpeed;

    /*------------------------ANIMATION-------------------*/
    private float blendHorizontal;
    private bool isRight;
    private float blendVertical;
    private bool isUp;

    void Start()
    {
        if (GetComponent<PlayerConfig>())
        {
            config = GetComponent<PlayerConfig>();
        }
        else
        {
            Debug.LogError("PlayerMovement à besoin d'un composant PlayerConfig pour fonctionner correctement");
        }

        if (GetComponent<Rigidbody>())
        {
            rigibody = GetComponent<Rigidbody>();
        }
        else
        {
            Debug.LogError("PlayerMovement à besoin d'un Rigidbody pour fonctionner correctement");
        }

        if (GetComponent<CapsuleCollider>())
        {
            collide = GetComponent<CapsuleCollider>();
        }
        else
        {
            Debug.LogError("PlayerMovement à besoin d'une BoxCollider pour fonctionner correctement");
        }

        if (GetComponentInChildren<PlayerStandardAnim>())
        {
            anim = GetComponentInChildren<PlayerStandardAnim>();
        }
        else
        {
            Debug.LogError("Il manque un composant animator au personnage !");
        }

        rotation = transform.rotation;
        // Half the collider's height. The ground raycasts from transform.position reach this far
        // plus a small margin.
        distToGround = collide.bounds.extents.y;
        // Captured once, so later bonus and malus changes written to config.Speed never alter the
        // base.
        tempSpeed = config.Speed;
    }

    void Update()
    {
        // Input is stored only here, and FixedUpdate moves the body with whatever values were last
        // stored.
        if (canMove && !GameManager.Instance.InPause)
        {
            GetInput();
        }
        UpdateState();
        UpdateAnim();
        CheckLandingalue();
    }


    void FixedUpdate()
    {
        if (isGravity)
        {
            Gravity();
        }

        if (canMove)
        {
            Move();
            Turn();
            Jump();
        }
    }

    private bool IsGrounded()
    {
        // Grounded means a ray cast straight down, limited to jumpMask layers, hits within 0.1
        // beyond the collider's half height.
        return Physics.Raycast(transform.position, -Vector3.up, distToGround + 0.1f, jumpMask);
    }

    private bool IsLanding()
    {
        return Physics.Raycast(transform.position, -Vector3.up, distToGround + 0.5f, jumpMask);
    }

    // met à jour l'état des bonus/malus
    private void UpdateState()
    {
        // Malus
        if (speedMalusDuration != 0)
        {
            // A zero duration marks the effect as inactive. When the timer reaches the duration,
            // the value is zeroed and the speed recomputed, so an expiring slow still keeps any
            // running bonus.
            speedMalusTimer += Time.deltaTime;
            if (speedMalusTimer >= speedMalusDuration)
            {
                speedMalusDuration = 0;
                speedMalusTimer = 0;
                speedMalusValue = 0;
                UpdateStateSpeed();
            }
        }

        // Bonus
        if (speedBonusDuration != 0)
        {
            speedBonusTimer += Time.deltaTime;
            if (speedBonusTimer >= speedBonusDuration)
            {
                speedBonusDuration = 0;
                speedBonusTimer = 0;
                speedBonusValue = 0;
                UpdateStateSpeed();
            }
        }

        // Stun
        if (stunDuration != 0)
        {
            // Only a timed stun is released here. A freeze set through Stuned(true) has no
            // duration and stays until Stuned(false) or EnableMovement(true).
            stunTimer += Time.deltaTime;
            if (stunTimer >= stunDuration)
            {
                canMove = true;
                stunDuration = 0;
                stunTimer = 0;
            }
        }
    }

    // Récupère les input
    private void GetInput()
    {
        if (config)
        {
            verticalSpeed = InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerVertical, config.Player);
            horizontalSpeed = InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerHorizontal, config.Player);

            // A jump is accepted from either the key or the button binding, and only while
            // grounded. Both flags are set so FixedUpdate can apply the force once.
            if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.Jump, config.Player) && IsGrounded())
            {
                isJumping = canJumping = InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.Jump, config.Player);
            }

            if (InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.Jump, config.Player) && IsGrounded())
            {
                isJumping = canJumping = InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.Jump, config.Player);
            }

            horizontalTurn = InputManager.Instance.GetAxisInput(InputManager.InputFocus.TurnHorizontal, config.Player);

            #region Blend horizontal
            /*-------------blend animation horizontal-------------*/
            if (horizontalSpeed > 0 && blendHorizontal <= 1)
            {
                // The blend moves toward the held direction at speedBlend per second, 3 by
                // default, so it goes from 0 to 1 in about a third of a second. The bound is
                // tested before adding, so the blend can end slightly past 1 or -1.
                blendHorizontal += Time.deltaTime * speedBlend;
                isRight = true;
            }
            else if (horizontalSpeed < 0 && blendHorizontal >= -1)
            {
                blendHorizontal -= Time.deltaTime * speedBlend;
                isRight = false;

            }
            else if (horizontalSpeed == 0)
            {
                // With no input the blend decays toward 0 in the last direction. Once a step
                // carries it past 0, its sign no longer matches isRight and the else branch snaps
                // it to exactly 0.
                if (blendHorizontal > 0 && isRight)
                {
                    blendHorizontal -= Time.deltaTime * speedBlend;
                }
                else if (blendHorizontal < 0 && !isRight)
                {
                    blendHorizontal += Time.deltaTime * speedBlend;
                }
                else
                {
                    blendHorizontal = 0;
                }
            }
            #endregion

            #region Blend vertical
            /*-------------blend animation vertical---------------*/
            if (verticalSpeed > 0 && blendVertical <= 1)
            {
                blendVertical += Time.deltaTime * speedBlend;
                isUp = true;
            }
            else if (verticalSpeed < 0 && blendVertical >= -1)
            {
                blendVertical -= Time.deltaTime * speedBlend;
                isUp = false;

            }
            else if (verticalSpeed == 0)
            {
                // Same decay and snap to zero as the horizontal blend, using isUp.
                if (blendVertical > 0 && isUp)
                {
                    blendVertical -= Time.deltaTime * speedBlend;
                }
                else if (blendVertical < 0 && !isUp)
                {
                    blendVertical += Time.deltaTime * speedBlend;
                }
                else
                {
                    blendVertical = 0;
                }

            }
            #endregion
        }
    }

    // Permet de tourner le gameObject
    private void Turn()
    {
        // Sensitivity is re-read from GameManager on each fixed step, indexed by the player value
        // cast to int, so a change there applies at once.
        config.TurnSpeedEntity = GameManager.Instance.SensivityPlayers[(int)config.Player];
        rotation = rigibody.rotation;
        rotation *= Quaternion.AngleAxis(config.TurnSpeedEntity * horizontalTurn * Time.deltaTime, Vector3.up);

        float rot = GameManager.Instance.GetCamRef(config.Player).transform.rotation.eulerAngles.y; // récupération rot Y perso
        // The yaw is then replaced by this player's camera yaw, so the body's final heading
        // follows the camera while its x and z angles are kept.
        rotation.eulerAngles = new Vector3(rotation.eulerAngles.x, rot, rotation.eulerAngles.z);

        rigibody.rotation = rotation;
    }

    //Met à jour la vitesse du joueur en fonction des bonus !
    private void UpdateStateSpeed()
    {
        // Example: a base of 20, a slow of value 0.5 (malus 5) and a bonus of 3 give 18. When both
        // effects expire, the speed returns to 20.
        config.Speed = tempSpeed + speedBonusValue - speedMalusValue;
    }


    #region Anim

    // Update anim d'état
    private void UpdateAnim()
    {
        if (isMoving)
        {
            anim.Idle(false);
        }
        else
        {
            anim.Idle(true);
        }

        AnimMovement();
    }

    //Gére l'appel des fonction du blend anim.
    private void AnimMovement()
    {
        // anim.Move gets true while either blend is non-zero, and false only when both blends are
        // zero and the player is not moving. When both blends are zero but the body still moves,
        // no call is made.
        if (blendVertical != 0 || blendHorizontal != 0)
        {
            anim.Move(blendHorizontal, blendVertical, true);
        }
        else if (!isMoving)
        {
            anim.Move(blendHorizontal, blendVertical, false);
        }
    }

    // Vérifie si le joueur atteri
    private void CheckLandingalue()
    {
        // Once a landing sets the flag, it stays set until vertical speed exceeds
        // landingStartValue, 8 by default, in either direction. Until then OnCollisionEnter will
        // not start another landing animation.
        if (rigibody.velocity.y > landingStartValue || rigibody.velocity.y < -landingStartValue)
        {
            landing = false;
        }
    }

    #endregion

    //Gére le saut du joueur !
    private void Jump()
    {
        // Applies the jump force once per accepted press. canJumping is left set so the next
        // ground contact is treated as a landing.
        if (isJumping && canJumping)
        {
            rigibody.AddForce(new Vector3(0, config.JumpForce, 0));
            anim.EndLanding();
            anim.Jump();
            isJumping = false;
        }
    }

    //Fonction qui permet de se déplacer
    private void Move()
    {
        movement.Set(horizontalSpeed, 0f, verticalSpeed);
        // Input is converted from the player's local axes to world space, so forward follows the
        // facing that Turn sets.
        movement = transform.TransformDirection(movement);


        // As this runs from FixedUpdate, Time.deltaTime here is the fixed step. The y component is
        // then replaced by the current vertical velocity so gravity and jumps are not cancelled.
        movement *= config.Speed * Time.deltaTime;
        movement.y = rigibody.velocity.y;

        rigibody.velocity = movement;

        // A total velocity above 0.5 counts as moving, and this flag drives the idle animation.
        isMoving = rigibody.velocity.magnitude > 0.5f || rigibody.velocity.magnitude < -0.5f ? true : false;
    }

    //Fonction gravité qui permet de retiser au player une force vers le sol    
    private void Gravity()
    {
        // This extra downward force is added on top of the rigidbody's own physics, and only while
        // the grounded raycast misses.
        if (!IsGrounded())
        {
            rigibody.AddForce(new Vector3(0, -config.Gravity, 0));
        }
    }

    // Lance l'animation d'atterrissage au contact du sol
    void OnCollisionEnter(Collision collision)
    {
        // A landing needs a Jumpable or Ground contact, a jump in progress (canJumping) and
        // landing not already set.
        if ((collision.transform.CompareTag("Jumpable") || collision.transform.CompareTag("Ground")) && !landing)
        {
            if (canJumping)
            {
                anim.StartLanding();
                landing = true;
                canJumping = false;
            }
        }
    }

    // Setter speed temporaire
    public void SetSlow(float value, float duration)
    {
        speedMalusDuration = duration;
        // The slow value is scaled by 10 before being subtracted, so a value of 0.5 removes 5 from
        // the base speed. A new slow replaces any running one rather than stacking.
        speedMalusValue = value * 10;
        speedMalusTimer = 0;
        UpdateStateSpeed();
    }

    // Setter bonus speed temporaire
    public void SetBonusSpeed(float value, float duration)
    {
        // A new bonus replaces the current one and restarts its timer.
        speedBonusDuration = duration;
        speedBonusValue = value;
        speedBonusTimer = 0;
        UpdateStateSpeed();
    }

    // Setter stun duration
    public void SetStun(float duration)
    {
        // Stops the body at once and blocks input and FixedUpdate movement until UpdateState sees
        // the timer reach the duration.
        stunDuration = duration;
        stunTimer = 0;
        rigibody.velocity = Vector3.zero;
        canMove = false;
    }

    #region State
    /// <summary>
    /// Freezes or releases movement without touching the stun timer, so IsStun does not report a
    /// freeze made here.
    /// </summary>
    public void Stuned(bool value)
    {
        if (value) { rigibody.velocity = Vector3.zero; canMove = false; }
        else
        {
            canMove = true;
        }
    }

    public float Speed
    {
        get { return config.Speed; }
    }

    public Quaternion GetRotation()
    {
        return transform.rotation;
    }

    // Active/désactive les mouvements
    public void EnableMovement(bool _canMove)
    {
        // Disabling also zeroes the velocity so the body does not keep drifting at its last speed.
        if (!_canMove) { rigibody.velocity = Vector3.zero; }
        canMove = _canMove;
    }

    // Active/désactive la gravité
    public void EnableGravity(bool enable)
    {
        isGravity = enable;
    }
    #endregion

    #region Accessor
    public bool IsMoving()
    {
        return isMoving;
    }

    public float HorizontalSpeed
    {
        get { return horizontalSpeed; }
    }
    public float VerticalSpeed
    {
        get { return verticalSpeed; }
    }
    public bool IsStun()
    {
        return stunDuration > 0;
    }
    public bool IsSlow()
    {
        return speedMalusDuration > 0;
    }

    public Vector3 GetMovement()
    {
        return this.movement;
    }

    /// <summary>
    /// Unlike Move, the given vector is used directly as a velocity, without speed or time scaling.
    /// It is turned to world space and keeps the current vertical velocity, and any non-zero
    /// velocity counts as moving.
    /// </summary>
    public void SetMovement(Vector3 movement)
    {
        this.movement = movement;
        this.movement = transform.TransformDirection(this.movement);
        this.movement.y = rigibody.velocity.y;

        rigibody.velocity = this.movement;

        isMoving = rigibody.velocity.magnitude == 0 ? false : true;
    }
    #endregion
}
