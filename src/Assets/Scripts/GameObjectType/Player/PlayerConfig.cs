/*
 * Holds one player's identity, gold, score and movement settings as inspector-set fields behind
 * plain properties. On Start it registers its GameObject with GameManager under its Player value
 * and adds its starting gold to StatManager's counter for that slot; a Player value other than
 * Player1 or Player2 is registered but adds no gold.
 */
using UnityEngine;

public class PlayerConfig : MonoBehaviour
{
	/// <summary>
	/// Serializable group of the same settings, shown through the playerConfig field; the
	/// properties below read the separate top-level fields, not this group.
	/// </summary>
	[System.Serializable]
	public class PlayerConfigClass
	{
		public Player player;

		public uint gold;

        public uint score;

        public float speed;

		public float turnSpeed;

		public float jumpForce;

		public float gravity;
	}

	[SerializeField]
	private Player player;

	[SerializeField]
	private uint gold;

    [SerializeField]
    private uint score;

    [SerializeField]
	private float speed;

	[SerializeField]
	private float turnSpeed;

	[SerializeField]
	private float jumpForce;

	[SerializeField]
	private float gravity;

	[SerializeField]
	PlayerConfigClass playerConfig;

	public Player Player
	{
		get
		{
			return player;
		}

		set
		{
			player = value;
		}
	}

	public uint Gold
	{
		get
		{
			return gold;
		}

		set
		{
			gold = value;
		}
	}

    public uint Score
    {
        get
        {
            return score;
        }

        set
        {
            score = value;
        }
    }

    public float Speed
	{
		get
		{
			return speed;
		}

		set
		{
			speed = value;
		}
	}

	public float TurnSpeedEntity
	{
		get
		{
			return turnSpeed;
		}

		set
		{
			turnSpeed = value;
		}
	}

	public float JumpForce
	{
		get
		{
			return jumpForce;
		}

		set
		{
			jumpForce = value;
		}
	}

	public float Gravity
	{
		get
		{
			return gravity;
		}

		set
		{
			gravity = value;
		}
	}

	private void Start()
	{
		GameManager.Instance.SetPlayerRef(this.gameObject, player);

        if(player == Player.Player1)
        {
            // Gold is cast from uint to int for the StatManager call.
            StatManager.Instance.IncrementGoldJ1((int)gold);
        }
        else if(player == Player.Player2)
        {
            StatManager.Instance.IncrementGoldJ2((int)gold);
        }
	}
}
