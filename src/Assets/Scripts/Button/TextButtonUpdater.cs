using UnityEngine;
using UnityEngine.UI;

public class TextButtonUpdater : MonoBehaviour
{
    [SerializeField]
    [Range(1, 4)]
    private int index;

    #region Properties
    private TRAP typeTrap;

    public TRAP TypeTrap { get => typeTrap; set => typeTrap = value; }
    #endregion

    #region SerilizedFields
    [SerializeField]
    private Player player;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        typeTrap = TRAP.NONE;
    }

    // Update is called once per frame
    void Update()
    {
        // index runs 1 to 4, so index - 1 gives columns 0 to 3. For example, index 2 reads column
        // 1 for this player.
        typeTrap = GameManager.Instance.TrapsPlayers[(int)player, index - 1];
        GetComponentInChildren<Text>().text = typeTrap.ToString();
    }
}
