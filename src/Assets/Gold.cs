/*
 * Pooled gold pickup that falls to the ground, slides toward a nearby player and credits that
 * player on contact. Each Update first steers it by the players' distances, then casts a ray down
 * and, until the coin is within one unit of layer-8 ground, replaces that steering with a fixed
 * fall. OnTriggerEnter pays the player and updates stats and UI, then ResetGold restores the
 * per-drop state before the coin goes back to its pool.
 */
using UnityEngine;

public class Gold : MonoBehaviour {

    private GameObject[] player;
    [SerializeField]
    private LayerMask targetMask;
    private RaycastHit[] sol;
    private UIGold uiGold;
    private Rigidbody rb;
    private int goldValue = 10;
    public int GoldValue
    {
        get
        {
            return goldValue;
        }

        set
        {
            goldValue = value;
        }
    }

    [SerializeField]
    private float dist = 5;
    /// <summary>
    /// One flag per player: loot[0] for the first tagged Player and loot[1] for the second. Each
    /// claim requires the other flag to be false, so the coin keeps following whichever player
    /// claimed it first until that player leaves range.
    /// </summary>
    private bool[] loot = new bool[2];
    [SerializeField]
    private float speed = 5;
    /// <summary>
    /// True until the coin has landed; while true, the downward ray check runs and can override any
    /// attraction.
    /// </summary>
    private bool hauteurTest = true;
    [SerializeField]
    private float distSol = 100;

	void Start () {

        loot[0] = loot[1] = false;
        player = GameObject.FindGameObjectsWithTag("Player");
        rb = GetComponent<Rigidbody>();

        uiGold = GameObject.FindObjectOfType<UIGold>();
	}

    void Update()
    {
        if(GameManager.Instance.IsSolo)
        {
            //Boucle en fonction de la position du joueur
            if (Vector3.Distance(player[0].transform.position, transform.position) < dist && !loot[1]) { loot[0] = true; }
            else
            {
                loot[0] = false;
                rb.velocity = Vector3.zero;
            }
            if (loot[0]) { rb.velocity = new Vector3((player[0].transform.position.x - this.transform.position.x), player[0].transform.position.y - transform.position.y, player[0].transform.position.z - transform.position.z).normalized * speed; }
        }

        // Player two is checked before player one, so when both are in range on the same first
        // frame, player two claims the coin; the earlier else may zero the velocity, but the later
        // assignments set it again.
        if(!GameManager.Instance.IsSolo)
        {
            //Boucle en fonction de la position du joueur
            if (Vector3.Distance(player[1].transform.position, transform.position) < dist && !loot[0]) { loot[1] = true; }
            else
            {
                loot[1] = false;
                rb.velocity = Vector3.zero;
            }
            if (Vector3.Distance(player[0].transform.position, transform.position) < dist && !loot[1]) { loot[0] = true; }
            else
            {
                loot[0] = false;
                rb.velocity = Vector3.zero;
            }
            if (loot[0]) { rb.velocity = new Vector3((player[0].transform.position.x - this.transform.position.x), player[0].transform.position.y - transform.position.y, player[0].transform.position.z - transform.position.z).normalized * speed; }
            if (loot[1]) { rb.velocity = new Vector3((player[1].transform.position.x - this.transform.position.x), player[1].transform.position.y - transform.position.y, player[1].transform.position.z - transform.position.z).normalized * speed; }
        }

        sol = Physics.RaycastAll(new Ray(transform.position, Vector3.down), 50, targetMask);

        if (sol != null && hauteurTest == true)
        {
            for (int i = 0; i < sol.Length; i++)
            {
                if (sol[i].transform.gameObject.layer == 8)
                {
                    distSol = transform.position.y - sol[i].point.y;
                }
            }
            // Example: a coin at y 3.5 over a ground hit at y 0 gives distSol 3.5, so it falls at
            // 5 units per second, replacing the attraction velocity, until it is under 1 unit.
            if (distSol > 1)
            {
                rb.velocity = new Vector3(0, -5, 0);
            }
            else
            {
                hauteurTest = false;
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        //Si le joueur monte sur l'or comme d'hab
        if (col.tag == "Player")
        {

            // Adds GoldValue times the score multiplier cast to int to the total at the player's
            // enum index; for example, 10 with a multiplier of 2 adds 20, while stats and the UI
            // message below receive the unmultiplied 10.
            GameManager.Instance.SetGoldPlayers((int)col.GetComponent<PlayerConfig>().Player, GameManager.Instance.GoldPlayers[(int)col.GetComponent<PlayerConfig>().Player] + GoldValue * (int)GameManager.Instance.ScoreMultiplicator);
            AchievementsManager.Instance.AchievGolds();

            if (col.GetComponent<PlayerConfig>().Player == Player.Player1)
            {
                StatManager.Instance.IncrementGoldJ1(goldValue);
                uiGold.ActiveMsgGold(Player.Player1, goldValue); 
            }
            else if (col.GetComponent<PlayerConfig>().Player == Player.Player2)
            {
                StatManager.Instance.IncrementGoldJ2(goldValue);
                uiGold.ActiveMsgGold(Player.Player2, goldValue);
                
            }

            SoundManagerV2.PlaySound("BonusMoney");
            // The reset must come before the return to the pool, so the reused coin falls and can
            // be claimed afresh.
            ResetGold();
            gameObject.GetComponent<PoolData>().GoBackToPool();

        }
    }

    void ResetGold()
    {

        loot[0] = loot[1] = false;
        hauteurTest = true;
        distSol = 100;
    }
}
