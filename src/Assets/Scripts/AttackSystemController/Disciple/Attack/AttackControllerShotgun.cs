/*
 * Gives a character a shotgun-style attack and a dash through the IFireSystem calls. Fire1 spawns
 * 30 pellets at once, spread in a fan around the player's camera pitch. Each pellet gets the first
 * attack stats and flies forward. A shift press starts a dash: it turns off movement and gravity,
 * pushes once in the next physics step and damps velocity while the timer runs. Update turns
 * movement back on when the timer ends. Fire2 and the other release handlers do nothing.
 */
using UnityEngine;

public class AttackControllerShotgun : MonoBehaviour, IFireSystem
{
    [HeaderAttribute("First attack")]
    [SerializeField]
    private Vector2 spreadRandX = new Vector2(0, 3);
	[SerializeField]
    private Vector2 spreadRandY = new Vector2(-5, 5);
	[SerializeField]
    private Vector2 spreadReference = new Vector2(2, 5);
    [SerializeField]
    private float bulletsSpeed = 50f;
    [SerializeField]
    [HeaderAttribute("Dash")]
    private float dashForce = 2000f;
    [SerializeField]
    private float dashDuration = 0.5f;

    [SerializeField]
    private GameObject prefabFire1;

    private AttackStats attackStats;
    private GameObject parent;
    private Player player;
    private Camera cam;

    /// <summary>
    /// Reused for every volley; the 30 slots must equal the 5 rings times 6 pellets set by the
    /// rotation loop.
    /// </summary>
    private GameObject[] shotgunBullets;
    private float spreadX;
    private float spreadY;
    private float dash;
    private float dashTimer;
    private bool isDash;
        
    void Start()
    {
        attackStats = GetComponent<AttackStats>();
        player = GetComponent<PlayerConfig>().Player;
        shotgunBullets = new GameObject[30];
        if (GameObject.Find("Tir" + player.ToString()) == null)
        {
            parent = new GameObject("Tir" + player.ToString());
        }
        else
        {
            parent = GameObject.Find("Tir" + player.ToString());
        }
    }

    public void Fire1()
    {
        if (attackStats != null)
        {
            if (player == Player.Player2)
            {
                cam = GameObject.Find("CamPlayer2").GetComponent<Camera>();
            }
            else
            {
                cam = GameObject.Find("CamPlayer1").GetComponent<Camera>();
            }

            spreadX = spreadReference.x;
            spreadY = spreadReference.y;
            // Instantiate
            for (int i = 0; i < shotgunBullets.Length; i++)
            {
                shotgunBullets[i] = Instantiate(prefabFire1, transform.position + cam.transform.forward * 0.3f, transform.rotation) as GameObject;
            }

            // Rotate
            int j = 0;
            int count = 0;
            // Each of the 5 rings sets 6 pellets: three are pitched below the camera's local pitch
            // value and three above it. In ring 0, x is reduced by a random 0 to 3 plus 2, so 2 to
            // 5 degrees, and yaw gets a random value from -10 to 10. In ring 4 the offset is 10 to
            // 13 degrees and the yaw range is -30 to 30.
            for (; j < 5; j++)
            {
                shotgunBullets[count].transform.localEulerAngles = new Vector3(cam.transform.localEulerAngles.x - Random.Range(spreadRandX.x, spreadRandX.y) - spreadX,
                shotgunBullets[count].transform.localEulerAngles.y + Random.Range(spreadRandY.x - spreadY, spreadRandY.y + spreadY),
                shotgunBullets[count].transform.localEulerAngles.z);
                count++;

                shotgunBullets[count].transform.localEulerAngles = new Vector3(cam.transform.localEulerAngles.x - Random.Range(spreadRandX.x, spreadRandX.y) - spreadX,
                shotgunBullets[count].transform.localEulerAngles.y + Random.Range(spreadRandY.x - spreadY, spreadRandY.y + spreadY),
                shotgunBullets[count].transform.localEulerAngles.z);
                count++;

                shotgunBullets[count].transform.localEulerAngles = new Vector3(cam.transform.localEulerAngles.x - Random.Range(spreadRandX.x, spreadRandX.y) - spreadX,
                shotgunBullets[count].transform.localEulerAngles.y + Random.Range(spreadRandY.x - spreadY, spreadRandY.y + spreadY),
                shotgunBullets[count].transform.localEulerAngles.z);
                count++;

                shotgunBullets[count].transform.localEulerAngles = new Vector3(cam.transform.localEulerAngles.x + Random.Range(spreadRandX.x, spreadRandX.y) + spreadX,
                shotgunBullets[count].transform.localEulerAngles.y + Random.Range(spreadRandY.x - spreadY, spreadRandY.y + spreadY),
                shotgunBullets[count].transform.localEulerAngles.z);
                count++;

                shotgunBullets[count].transform.localEulerAngles = new Vector3(cam.transform.localEulerAngles.x + Random.Range(spreadRandX.x, spreadRandX.y) + spreadX,
                shotgunBullets[count].transform.localEulerAngles.y + Random.Range(spreadRandY.x - spreadY, spreadRandY.y + spreadY),
                shotgunBullets[count].transform.localEulerAngles.z);
                count++;

                shotgunBullets[count].transform.localEulerAngles = new Vector3(cam.transform.localEulerAngles.x + Random.Range(spreadRandX.x, spreadRandX.y) + spreadX,
                shotgunBullets[count].transform.localEulerAngles.y + Random.Range(spreadRandY.x - spreadY, spreadRandY.y + spreadY),
                shotgunBullets[count].transform.localEulerAngles.z);
                count++;

                spreadX += spreadReference.x;
                spreadY += spreadReference.y;
            }

            for (int i = 0; i < shotgunBullets.Length; i++)
            {
                shotgunBullets[i].AddComponent<ImpactFire>();
                shotgunBullets[i].GetComponent<ImpactFire>().SetImpactStats(attackStats[0]);
                shotgunBullets[i].GetComponent<ImpactFire>().PlayerFocus = player;
                // Multiplication comes first, so the pellet's forward is scaled by bulletsSpeed
                // and the camera's unit forward is added once. At the defaults that is about 51
                // units per second when the two line up.
                shotgunBullets[i].GetComponent<Rigidbody>().velocity = cam.transform.forward + shotgunBullets[i].transform.forward * bulletsSpeed;
                shotgunBullets[i].name = prefabFire1.name;
                shotgunBullets[i].transform.SetParent(parent.transform);
            }
        }
    }

    public void Fire1_2()
    {

    }
    public void Fire2()
    {
        if (attackStats != null)
        {
        }
    }

    public void Fire2_2()
    {

    }

    public void ShiftActionDown()
    {
        // Another press during a dash restarts the timer and queues a new push.
        isDash = true;
        dash = dashForce;
        dashTimer = dashDuration;
        GetComponent<PlayerMovement>().EnableMovement(false);
        GetComponent<PlayerMovement>().EnableGravity(false);
    }

    public void ShiftActionUp()
    {

    }

    /// <summary>
    /// Counts the dash down in frame time; when it reaches zero it clamps to zero and gives back
    /// movement and gravity.
    /// </summary>
    private void Update()
    {
        if(dashTimer > 0)
        {
            dashTimer -= Time.deltaTime;
            if(dashTimer <= 0)
            {
                dashTimer = 0;
                GetComponent<PlayerMovement>().EnableMovement(true);
                GetComponent<PlayerMovement>().EnableGravity(true);
            }
        }
    }

    private void FixedUpdate()
    {
        if (isDash)
        {
            isDash = false;
            // The push is applied once, on the first physics step after the press, with the
            // default force mode.
            GetComponent<Rigidbody>().AddForce(transform.forward * dash);
        }

        if (dashTimer > 0)
        {
            // While the timer runs, velocity moves toward zero by fixedDeltaTime × 20 each step.
            // At a 0.02 s step that removes 40% per step, so the dash fades quickly.
            GetComponent<Rigidbody>().velocity = Vector3.Lerp(GetComponent<Rigidbody>().velocity, Vector3.zero, Time.fixedDeltaTime * 20);
        }
    }

}
