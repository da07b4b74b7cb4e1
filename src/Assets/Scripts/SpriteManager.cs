/*
 * Holds sprite arrays assigned in the inspector and hands them out through properties from one
 * persistent instance. Start copies the two players' two-sprite attack arrays into a 2×2 table
 * indexed by player and then by sprite, so that table stays empty until the kept instance has
 * started.
 */
using UnityEngine;

public class SpriteManager : MonoBehaviour
{
  [SerializeField] Sprite[] spriteTrapsUI = new Sprite[12];
  [SerializeField] Sprite[] spriteTrapsMenu = new Sprite[8];
  [SerializeField] Sprite[] spritePlayerIcon = new Sprite[3];
  [SerializeField] Sprite[] spriteMobIcon = new Sprite[6];
  [SerializeField] Sprite[] spritePlayer1Attack = new Sprite[2];
  [SerializeField] Sprite[] spritePlayer2Attack = new Sprite[2];
  /// <summary>
  /// Filled in Start: [0,x] comes from spritePlayer1Attack and [1,x] from spritePlayer2Attack.
  /// </summary>
  Sprite[,] spritePlayerAttack = new Sprite[2,2];
  [SerializeField] Sprite[] spriteController = new Sprite[3];
  [SerializeField] Sprite[] spriteKeyBoard = new Sprite[3];
  [SerializeField] Sprite[] spriteMinimap = new Sprite[3];
  
  #region Singleton

  static SpriteManager instance = null;
  public static SpriteManager Instance
  {
    get
    {
      if (instance == null)
      {
        // The scene's own manager when its Start has not run yet (it fills the attack table there), else a new one
        instance = FindObjectOfType<SpriteManager>();
        if (instance == null)
          instance = new GameObject("SpriteManager").AddComponent<SpriteManager>();
        DontDestroyOnLoad(instance);
      }
      return instance; 
    }
    private set
    { }
  }

  void Start()
  {
    // Only the first started instance fills the attack table and persists; any later copy destroys
    // itself.
    if (instance == null || instance == this)
    {
      instance = this;
      // Each attack array needs at least two entries, or this throws before the instance is made
      // persistent.
      spritePlayerAttack[0,0] = spritePlayer1Attack[0];
      spritePlayerAttack[0,1] = spritePlayer1Attack[1];
      spritePlayerAttack[1,0] = spritePlayer2Attack[0];
      spritePlayerAttack[1,1] = spritePlayer2Attack[1];
      DontDestroyOnLoad(this);
    }
    else if (instance != this)
    {
      Destroy(gameObject);
    }
  }
  #endregion

  public Sprite[] SpriteTrapsUI { get => spriteTrapsUI; set => spriteTrapsUI = value; }
  public Sprite[] SpritePlayerIcon { get => spritePlayerIcon; set => spritePlayerIcon = value; }
  public Sprite[,] SpritePlayerAttack { get => spritePlayerAttack; set => spritePlayerAttack = value; }
  public Sprite[] SpriteController { get => spriteController; set => spriteController = value; }
  public Sprite[] SpriteKeyBoard { get => spriteKeyBoard; set => spriteKeyBoard = value; }
  public Sprite[] SpriteMinimap { get => spriteMinimap; set => spriteMinimap = value; }
  public Sprite[] SpriteTrapsMenu { get => spriteTrapsMenu; set => spriteTrapsMenu = value; }
  public Sprite[] SpriteMobIcon { get => spriteMobIcon; set => spriteMobIcon = value; }
}
