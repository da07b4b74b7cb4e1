/*
 * Drives a player's two attacks and shift action each frame. It reads input for the player taken
 * from PlayerConfig, calls the matching IFireSystem methods, and enforces a cooldown per action.
 * delay1, delay2 and delay3 count down in UpdateDelay and block new presses until they reach zero,
 * and TypeDelay decides whether a cooldown starts on press, on release or on both. Timed bonuses
 * overwrite fire1Stats and fire2Stats in place, and UpdateBonus restores the base values captured
 * in Start. Firing attack 1 also refreshes the aim point from a raycast and reports it to
 * GameManager, and attack 2's cooldown is mirrored to UIAttacks.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerConfig))]
public class AttackStats : MonoBehaviour
{
	[System.Serializable]
	public class FireImpact
	{
		public FireImpactType fireImpactType;
		public FireType fireType;
		public float impactValue;
		public float duration;
		public float tickRate;

		/// <summary>
		/// Default cooldown in seconds. It is copied into the running delay when the attack is
		/// pressed or released, depending on TypeDelay.
		/// </summary>
		public float fireDelay = 0.2f;

		public FireImpact()
		{
		}

		/// <summary>
		/// Copies all six fields, so bonuses applied to the copy leave the source untouched.
		/// </summary>
		public FireImpact(FireImpact fireImpact)
		{
			this.fireImpactType = fireImpact.fireImpactType;
			this.fireType = fireImpact.fireType;
			this.impactValue = fireImpact.impactValue;
			this.fireDelay = fireImpact.fireDelay;
			this.duration = fireImpact.duration;
			this.tickRate = fireImpact.tickRate;
		}
	}

	/// <summary>
	/// Sets when a cooldown starts: PressInput on the press only, UpInput on the release only, and
	/// UpAndPressInput on both. Example with fireDelay 0.5 and UpInput: a press fires at once
	/// without starting the cooldown, the release calls the release method and sets the delay to
	/// 0.5, and the next press waits 0.5 s of frames.
	/// </summary>
	public enum TypeDelay
	{
		PressInput,
		UpInput,
		UpAndPressInput
	}

	[SerializeField]
	[Header("First attack")]
	FireImpact fire1Stats;
	[SerializeField]
	TypeDelay typeDelayFire1;
	[SerializeField]
	[Header("Secondary attack")]
	FireImpact fire2Stats;
	[SerializeField]
	TypeDelay typeDelayFire2;
	[SerializeField]
	[Header("Shift")]
	float shiftDelay;
	[SerializeField]
	TypeDelay typeDelayShift;

	[SerializeField]
	[Header("Shoot")]
	private LayerMask targetMask;

	Player player;

	bool autoHit = true;

	IFireSystem fireSystem;

	/// <summary>
	/// A duration of 0 means no damage bonus is running; tempDamage1 and tempDamage2 hold the base
	/// damage from Start.
	/// </summary>
	float damageBonusDuration;
	float damageBonusTimer;
	float tempDamage1;
	float tempDamage2;

	float speedBonusDuration;
	float speedBonusTimer;

	/// <summary>
	/// Running cooldowns for attack 1, attack 2 and shift; an action may start again once its value
	/// is 0 or below.
	/// </summary>
	float delay1;
	float delay2;
	float delay3;

	/// <summary>
	/// Base delays captured in Start for restoring after a speed bonus; tempDelay3 belongs to
	/// shiftDelay.
	/// </summary>
	float tempDelay1;
	float tempDelay2;
	float tempDelay3;

	/// <summary>
	/// Fire1 axis value recorded at the last press or release. A later frame compares against it to
	/// detect the axis leaving -1 or +1 as a release.
	/// </summary>
	float axisInputFire1;
	float axisInputFire2;

	bool isInfire1;
	bool isInfire2;
	bool isInPlacement;

	/// <summary>
	/// Results of the latest ShootPoint raycast, refreshed only when attack 1 fires.
	/// </summary>
	RaycastHit[] targetShootHit;

	RaycastHit[] targetEnnemy;

	RaycastHit targetHit;

	Camera cam;

	private UIAttacks uiAttacks;

	public bool IsInfire1 {
		get {
			return isInfire1;
		}
		set {
			isInfire1 = value;
		}
	}

	public bool IsInFire1()
	{
		return isInfire1;
	}

	public bool IsInFire2()
	{
		return isInfire2;
	}

	/// <summary>
	/// Key 0 is the first attack and 1 the second; any other key gives null. GetFireDelay counts
	/// from 1 instead.
	/// </summary>
	public FireImpact this [int key] {
		get {
			switch (key) {
			case 0:
				return fire1Stats;
			case 1:
				return fire2Stats;
			}
			return null;
		}
	}

	public void SetBonusDamage(float value, float duration)
	{
		// A bonus that is already running is undone first, so bonuses replace each other instead
		// of stacking. Example: base 10 with bonus 5 gives 15; a bonus of 3 while that is active
		// restores 10, gives 13 and restarts the timer with the new duration.
		if (damageBonusDuration != 0)
		{
			fire1Stats.impactValue = tempDamage1;
			fire2Stats.impactValue = tempDamage2;
		}

		damageBonusDuration = duration;
		damageBonusTimer = 0;

		fire1Stats.impactValue += value;
		fire2Stats.impactValue += value;
	}

	public void SetBonusSpeed(float value, float duration)
	{
		if (speedBonusDuration != 0)
		{
			fire1Stats.fireDelay = tempDelay1;
			fire2Stats.fireDelay = tempDelay2;
			shiftDelay = tempDelay3;
		}

		speedBonusDuration = duration;
		speedBonusTimer = 0;

		// Each delay drops by value but never below 0; for example 0.2 minus 0.3 gives 0.
		if (fire1Stats.fireDelay - value < 0)
			fire1Stats.fireDelay = 0;
		else
			fire1Stats.fireDelay -= value;

		if (fire2Stats.fireDelay - value < 0)
			fire2Stats.fireDelay = 0;
		else
			fire2Stats.fireDelay -= value;

		if (shiftDelay - value < 0)
			shiftDelay = 0;
		else
			shiftDelay -= value;
	}

	public RaycastHit GetShootPoint()
	{
		RaycastHit shootHit = new RaycastHit();
		// Hits at 1000 or farther are skipped. With no hits, the default RaycastHit is returned,
		// whose point is the zero vector.
		float minDistance = 1000;

		if (targetShootHit != null)
		{
			for (int i = 0; i < targetShootHit.Length; i++)
			{
				if (Vector3.Distance(targetShootHit[i].point, this.transform.position) < minDistance)
				{

					minDistance = Vector3.Distance(targetShootHit[i].point, this.transform.position);
					shootHit = targetShootHit[i];
				}
			}
		}

		return shootHit;
	}

	public void SetTargetShoot(RaycastHit hit)
	{
		targetHit = hit;
	}

	public void AutoHit(bool enable)
	{
		autoHit = enable;
	}

	/// <summary>
	/// Index 1 and 2 are the attacks and 3 is shift; any other index gives 0.
	/// </summary>
	public float GetFireDelay(int index)
	{
		switch (index)
		{
		case 1:
			return delay1;
		case 2:
			return delay2;
		case 3:
			return delay3;
		}

		return 0;
	}

	// Use this for initialization
	void Start()
	{
		if (GetComponent<PlayerConfig>())
			player = GetComponent<PlayerConfig>().Player;
		else
			Debug.LogError("AttackStats à besoin d'un PlayerConfig manquant au gameObject !");

		if (GetComponent<IFireSystem>() != null)
			fireSystem = GetComponent<IFireSystem>();
		else
			Debug.LogError("Votre système de génération d'attaque doit avoir l'interface IFireSytem pour fonctionner correctement !");

		// The camera is chosen by scene object name: CamPlayer2 for Player2 and CamPlayer1 for any
		// other player.
		if (player == Player.Player2)
			cam = GameObject.Find("CamPlayer2").GetComponent<Camera>();
		else
			cam = GameObject.Find("CamPlayer1").GetComponent<Camera>();

		// These base values must be captured before any SetBonusDamage or SetBonusSpeed call,
		// since both methods restore from them.
		tempDamage1 = fire1Stats.impactValue;
		tempDamage2 = fire2Stats.impactValue;

		tempDelay1 = fire1Stats.fireDelay;
		tempDelay2 = fire2Stats.fireDelay;
		tempDelay3 = shiftDelay;

		uiAttacks = FindObjectOfType<UIAttacks>();

		// The UI maximum for attack 2 is the delay at start, so a later speed bonus does not
		// change it.
		if (uiAttacks != null && player == Player.Player1)
			uiAttacks.CdAttack2MaxP1 = fire2Stats.fireDelay;

		if (uiAttacks != null && player == Player.Player2)
			uiAttacks.CdAttack2MaxP2 = fire2Stats.fireDelay;
	}

	// Update is called once per frame
	void Update()
	{
		// A dead player has both attacks released on every frame, so a held attack ends; the
		// bonuses and cooldowns below still tick.
		if (!GetComponent<EntityBasicStats>().IsDead)
		{
			UpdateInput();
		}
		else
		{
			fireSystem.Fire1_2();
			if (typeDelayFire1 != TypeDelay.PressInput)
				delay1 = fire1Stats.fireDelay;
			axisInputFire1 = InputManager.Instance.GetAxisRawInput(InputManager.InputFocus.Fire1, player);
			isInfire1 = false;

			fireSystem.Fire2_2();
			if (typeDelayFire2 != TypeDelay.PressInput)
				delay2 = fire2Stats.fireDelay;
			// Both attacks read the Fire1 axis: -1 means attack 1 and +1 means attack 2.
			axisInputFire2 = InputManager.Instance.GetAxisRawInput(InputManager.InputFocus.Fire1, player);
			isInfire2 = false;
		}

		UpdateBonus();
		UpdateDelay();
	}

	void UpdateInput()
	{
		// Placement mode skips all fire and shift input.
		if (!GetComponent<PlayerController>().GetModePlacementTrap)
		{
			isInPlacement = false;

			// The four branches form one chain, so at most one attack event happens per frame, and
			// each attack is refused while the other is held.
			if ((InputManager.Instance.GetAxisRawInput(InputManager.InputFocus.Fire1, player) == -1 || InputManager.Instance.GetButtonInput(InputManager.InputFocus.Fire1, player)) && delay1 <= 0 && !isInfire2)
			{
                UpdateShootingPoint();

                fireSystem.Fire1();
                if (typeDelayFire1 != TypeDelay.UpInput)
                    delay1 = fire1Stats.fireDelay;
                axisInputFire1 = InputManager.Instance.GetAxisRawInput(InputManager.InputFocus.Fire1, player);
                isInfire1 = true;
			}
			else if (InputManager.Instance.GetAxisRawInput(InputManager.InputFocus.Fire1, player) > -1 && axisInputFire1 == -1 || InputManager.Instance.GetButtonInputUp(InputManager.InputFocus.Fire1, player))
			{
				fireSystem.Fire1_2();
				if (typeDelayFire1 != TypeDelay.PressInput)
					delay1 = fire1Stats.fireDelay;
				axisInputFire1 = InputManager.Instance.GetAxisRawInput(InputManager.InputFocus.Fire1, player);
				isInfire1 = false;
			}
			else if ((InputManager.Instance.GetAxisRawInput(InputManager.InputFocus.Fire1, player) == 1 || InputManager.Instance.GetButtonInput(InputManager.InputFocus.Fire2, player)) && delay2 <= 0 && !isInfire1)
			{
				fireSystem.Fire2();
				if (typeDelayFire2 != TypeDelay.UpInput)
					delay2 = fire2Stats.fireDelay;
				axisInputFire2 = InputManager.Instance.GetAxisRawInput(InputManager.InputFocus.Fire1, player);
				isInfire2 = true;
			}
			else if (InputManager.Instance.GetAxisRawInput(InputManager.InputFocus.Fire1, player) < 1 && axisInputFire2 == 1 || InputManager.Instance.GetButtonInputUp(InputManager.InputFocus.Fire2, player))
			{
				fireSystem.Fire2_2();
				if (typeDelayFire2 != TypeDelay.PressInput)
					delay2 = fire2Stats.fireDelay;
				axisInputFire2 = InputManager.Instance.GetAxisRawInput(InputManager.InputFocus.Fire1, player);
				isInfire2 = false;
			}

			// GESTION SHIFT ACTION   
			if ((InputManager.Instance.GetKeyInput(InputManager.InputFocus.Sprint, player) || InputManager.Instance.GetButtonInput(InputManager.InputFocus.Sprint, player)) && delay3 <= 0) {
                // Shift is checked outside the attack chain, so it can trigger on the same frame
                // as an attack.
                fireSystem.ShiftActionDown ();
                if (typeDelayShift != TypeDelay.UpInput)
                    delay3 = shiftDelay;
            } else if (InputManager.Instance.GetKeyInputUp(InputManager.InputFocus.Sprint, player) || InputManager.Instance.GetButtonInputUp(InputManager.InputFocus.Sprint, player)) {
                fireSystem.ShiftActionUp();
                if (typeDelayShift != TypeDelay.PressInput)
                    delay3 = shiftDelay;
            }
		}

		// isInPlacement makes this run once on entering placement mode, releasing both attacks. It
		// is cleared on the first frame out of placement.
		if (!isInPlacement && GetComponent<PlayerController>().GetModePlacementTrap)
		{
			isInPlacement = true;

			fireSystem.Fire1_2();
			if (typeDelayFire1 != TypeDelay.PressInput)
				delay1 = fire1Stats.fireDelay;
			axisInputFire1 = InputManager.Instance.GetAxisRawInput(InputManager.InputFocus.Fire1, player);
			isInfire1 = false;

			fireSystem.Fire2_2();
			if (typeDelayFire2 != TypeDelay.PressInput)
				delay2 = fire2Stats.fireDelay;
			axisInputFire2 = InputManager.Instance.GetAxisRawInput(InputManager.InputFocus.Fire1, player);
			isInfire2 = false;
		}
	}

	void UpdateBonus()
	{
		// Each bonus expires by elapsed frame time, counted from the call that set it.
		if (damageBonusDuration != 0)
		{
			damageBonusTimer += Time.deltaTime;

			if (damageBonusTimer >= damageBonusDuration)
			{
				fire1Stats.impactValue = tempDamage1;
				fire2Stats.impactValue = tempDamage2;

				damageBonusDuration = 0;
				damageBonusTimer = 0;
			}
		}
		if (speedBonusDuration != 0)
		{
			speedBonusTimer += Time.deltaTime;

			if (speedBonusTimer >= speedBonusDuration)
			{
				fire1Stats.fireDelay = tempDelay1;
				fire2Stats.fireDelay = tempDelay2;
				shiftDelay = tempDelay3;

				speedBonusDuration = 0;
				speedBonusTimer = 0;
			}
		}
	}

	void UpdateDelay()
	{
		// Delays can end slightly below 0, which the fire checks accept because they test for 0 or
		// below.
		if (delay1 > 0)
			delay1 -= Time.deltaTime;

		if (delay2 > 0)
			delay2 -= Time.deltaTime;


		if (delay3 > 0)
			delay3 -= Time.deltaTime;
		// Only attack 2's remaining cooldown is pushed to UIAttacks, to the slot of this player.
		if (uiAttacks != null)
		{
			if (player == Player.Player1)
				uiAttacks.CdAttack2P1 = delay2;
			else if (player == Player.Player2)
				uiAttacks.CdAttack2P2 = delay2;
		}

	}

	void UpdateShootingPoint()
	{

		ShootPoint();
		// With autoHit on, the target is the nearest raycast hit; otherwise it is the point from
		// the last SetTargetShoot call.
		if (autoHit)
		{
			GameManager.Instance.SetTargetPos(GetShootPoint().point, player);

		}
		else
			GameManager.Instance.SetTargetPos(targetHit.point, player);


	}

	void ShootPoint()
	{
		// The ray starts at this object rather than the camera but follows the camera's facing, up
		// to 100 units, against targetMask.
		Ray r = new Ray(this.transform.position, cam.transform.forward);
		targetShootHit = Physics.RaycastAll(r, 100, targetMask);
	}
}
