/*
 * Shows one end-of-game statistic as text. In Start it picks the StatManager counter named by
 * typeStat for the chosen player and writes it once to the Text on the same object; later changes
 * to the counter are not shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatTextUpdater : MonoBehaviour
{
    [SerializeField]
    private TypeStat typeStat;

    [SerializeField]
    private Player player;

    private Text stat;

    // Start is called before the first frame update
    void Start()
    {
        // Requires a Text component on the same GameObject.
        stat = GetComponent<Text>();

        // For any other player value the text stays as set in the editor.
        if (player == Player.Player1)
        {
            switch (typeStat)
            {
                case TypeStat.ENNEMI:
                    stat.text = StatManager.Instance.MobTueJ1.ToString();
                    break;

                case TypeStat.DEATH:
                    stat.text = StatManager.Instance.MortJ1.ToString();
                    break;

                case TypeStat.GOLD:
                    stat.text = StatManager.Instance.GoldJ1.ToString();
                    break;

                case TypeStat.TRAP:
                    stat.text = StatManager.Instance.PiegePoseJ1.ToString();
                    break;
            }
        }
        else if (player == Player.Player2)
        {
            switch (typeStat)
            {
                case TypeStat.ENNEMI:
                    stat.text = StatManager.Instance.MobTueJ2.ToString();
                    break;

                case TypeStat.DEATH:
                    stat.text = StatManager.Instance.MortJ2.ToString();
                    break;

                case TypeStat.GOLD:
                    stat.text = StatManager.Instance.GoldJ2.ToString();
                    break;

                case TypeStat.TRAP:
                    stat.text = StatManager.Instance.PiegePoseJ2.ToString();
                    break;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Serialized selector for which counter Start displays.
    /// </summary>
    private enum TypeStat
    {
        ENNEMI,
        DEATH,
        GOLD,
        TRAP
    }
}
