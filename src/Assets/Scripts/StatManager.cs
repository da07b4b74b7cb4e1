/*
 * Keeps paired integer counters for J1 and J2 in one shared component reached through Instance;
 * the Increment methods add one, or a given amount for gold, and the properties allow direct reads
 * and overwrites.
 */
using UnityEngine;

public class StatManager : MonoBehaviour
{
  private int mobTueJ1 = 0;
  private int mobTueJ2 = 0;
  private int piegePoseJ1 = 0;
  private int piegePoseJ2 = 0;
  private int goldJ1 = 0;
  private int goldJ2 = 0;
  private int mortJ1 = 0;
  private int mortJ2 = 0;

  public int MobTueJ1 { get => mobTueJ1; set => mobTueJ1 = value; }
  public int MobTueJ2 { get => mobTueJ2; set => mobTueJ2 = value; }
  public int PiegePoseJ1 { get => piegePoseJ1; set => piegePoseJ1 = value; }
  public int PiegePoseJ2 { get => piegePoseJ2; set => piegePoseJ2 = value; }
  public int GoldJ1 { get => goldJ1; set => goldJ1 = value; }
  public int GoldJ2 { get => goldJ2; set => goldJ2 = value; }
  public int MortJ1 { get => mortJ1; set => mortJ1 = value; }
  public int MortJ2 { get => mortJ2; set => mortJ2 = value; }
  
  #region Singleton

  /// <summary>
  /// Shared instance; set by the Instance getter when empty or by the first Start to run.
  /// </summary>
  static StatManager instance = null;
  public static StatManager Instance
  {
    get
    {
      if (instance == null)
      {
        instance = new GameObject("StatManager").AddComponent<StatManager>();
      }
      return instance; 
    }
    // Empty setter, so assignments to Instance are discarded.
    private set
    { }
  }

  /// <summary>
  /// A later StatManager whose Start finds another registered destroys its own GameObject.
  /// </summary>
  void Start()
  {
    if (instance == null)
    {
      instance = this;
    }
    else if (instance != this)
    {
      Destroy(gameObject);
    }
  }
  #endregion

  public void IncementMobTueJ1()
  {
    mobTueJ1++;
  }
    public void IncementMobTueJ2()
  {
    mobTueJ2++;
  }
    public void IncrementPiegeJ1()
  {
    piegePoseJ1++;
  }
    public void IncrementPiegeJ2()
  {
    piegePoseJ2++;
  }
    public void IncrementGoldJ1(int gold)
  {
    // Adds the given amount as is, so a negative amount lowers the total.
    goldJ1+= gold;
  }
    public void IncrementGoldJ2(int gold)
  {
    goldJ2+=gold;
  }
  public void IncrementDeathJ1()
  {
    mortJ1++;
  }
  public void IncrementDeathJ2()
  {
    mortJ2++;
  }

  void Update()
  {
  }
}
