/*
 * Sets up a play scene and handles player death and respawn. On Start it initialises the pool
 * manager and sound volumes, fills the pools with preallocated clones, and spawns one player and
 * camera at pos1 (solo) or two at pos1 and pos2 (split screen). Each player's look comes from the
 * chosen ColorPlayer. Start then caches the spawn transforms, destroys the markers, locks the
 * cursor and looks up the nexus. Death is called from outside and starts Explosion (after 2 s) and
 * Respawn (after 4 s). Those two coroutines share the per-player activeDeath and deathModel
 * arrays, and Respawn relies on the positions cached by Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Scene component whose serialized prefab, material and spawn fields must be assigned in the
/// inspector. Start uses them once to build the match, and the public Death method is the only
/// entry point used later.
/// </summary>
public class PlayerInstantiator : MonoBehaviour
{
    [Header("Spawn position")]
    [SerializeField]
    private Transform pos1;
    [SerializeField]
    private Transform pos2;
    #region Player
    [Header("Player prefabs")]
    [SerializeField]
    private GameObject prefabCam;
    [SerializeField]
    private GameObject prefabPlayer;
    #endregion
    #region UI_Prefabs
    [Header("UI prefabs")]
    [SerializeField]
    private GameObject prefabUISolo;
    [SerializeField]
    private GameObject prefabUIHorizontal;
    [SerializeField]
    private GameObject prefabUIVertical;
    [SerializeField]
    private GameObject prefabUIGeneral;
    #endregion
    #region Gold
    [Header("Gold prefab")]
    [SerializeField]
    private GameObject prefabGold;
    [SerializeField]
    private int nbInstanceGold = 50;
    #endregion
    #region Particles_Impact
    /// <summary>
    /// Pooled under the key "EtincelleParticles"; the count comes from nbInstanceImpactParticle.
    /// </summary>
    [Header("Particle impact prefab")] [SerializeField] private GameObject prefabImpactParticle;
    [SerializeField] private int nbInstanceImpactParticle = 30;
    #endregion
    #region Particles_Electrik
    [Header("Particle electrik prefab")]
    [SerializeField]
    private GameObject prefabElectrikParticle;
    [SerializeField] private int nbInstanceElectrikParticle = 30;
    #endregion
    #region Particles_Explosion
    [Header("Particle Explosion prefab")]
    [SerializeField]
    private GameObject prefabExplosionParticle;
    [SerializeField] private int nbInstanceExplosionParticle = 30;
    #endregion
    #region Materials
    [Header("Material")]
    [SerializeField]
    private Material materialPlayerJaune;
    [SerializeField]
    private Material materialPlayerBleu;
    [SerializeField]
    private Material materialPlayerVert;
    [SerializeField]
    private Material materialPlayerGirly;
    [SerializeField]
    private Material materialPlayerIron;
    [SerializeField]
    private Material materialPlayerMister;
    #endregion
    #region Accessoires
    [Header("Accessoires")]
    [SerializeField]
    private GameObject acessPlayerGirly;
    [SerializeField]
    private GameObject acessPlayerMister;
    #endregion
    [Header("Placement particle")]
    [SerializeField]
    private GameObject prefabSmokeParticle;
    [SerializeField]
    private int nbInstanceSmoke = 6;

	[Header("Rocket")]
	[SerializeField]
	private GameObject prefabSmokeRocketParticle;
	[SerializeField]
	private int nbInstanceRocketSmoke = 32;

	[SerializeField]
	private GameObject prefabExplosionRocketParticle;
	[SerializeField]
	private int nbInstanceExlposionRocket = 64;

	[Header("Bonus")]
	[SerializeField]
	private GameObject prefabBonusLife;
	[SerializeField]
	private int nbBonusLife = 10;

    [Header("Trap destruction")]
    [SerializeField]
    private GameObject prefabTrapDestruction;
    [SerializeField]
    private int nbInstanceTrapDestruction = 10;

    [Header("T-Rot hit")]
    [SerializeField]
    private GameObject prefabTRotHit;
    [SerializeField]
    private int nbInstanceTRotHit = 4;

    [Header("CutMeshData")]
    [SerializeField]
    private CutMeshData[] cutMeshData;

    /// <summary>
    /// Copies of the spawn markers, taken in Start just before the markers are destroyed. Respawn
    /// uses them to put a player back at its start point.
    /// </summary>
    private Vector3 vecPos1;
    private Vector3 vecPos2;
    private Quaternion rotation1;
    private Quaternion rotation2;

    /// <summary>
    /// Set from the "Nexus" tag at the end of Start and null if no such object exists. Respawn
    /// skips the nexus life penalty when it is null.
    /// </summary>
    private GameObject nexus;
    /// <summary>
    /// Scratch reference shared by Death and Respawn. Each method sets it, uses it and clears it to
    /// null, so it holds nothing between calls.
    /// </summary>
    private PlayerStandardAnim anim;
    /// <summary>
    /// Per-player death flag indexed by (int)Player. Death sets it and Respawn clears it, so a
    /// second Death call during the 4-second window does not start a second pair of coroutines.
    /// </summary>
    private bool[] activeDeath = new bool[(int)Player.MaxPlayer];
    /// <summary>
    /// The body object that Explosion hides, stored per player. Once it is inactive,
    /// GetComponentInChildren no longer finds it by default, so Respawn needs this stored reference
    /// to show it again.
    /// </summary>
    private GameObject[] deathModel = new GameObject[(int)Player.MaxPlayer];

    /// <summary>
    /// Passed to ebs.Immortal in Respawn as the length of post-respawn protection.
    /// </summary>
    private float timerImmortalPlayer = 2.5f;
    /// <summary>
    /// Interval between blink toggles in Clignote. The model flips visibility every 0.1 s for as
    /// long as ebs.IsImmortal stays true.
    /// </summary>
    private float timerClignotePlayer = 0.1f;

    [System.Serializable]
    public class CutMeshData
    {
        public GameObject meshPrefab;
        public string PoolName = string.Empty;
        public int nbInstancePref = 20;
    }

    /// <summary>
    /// The pool manager is initialised before PoolInstance adds clones to it. The players are
    /// spawned after the pools are filled, and the spawn markers are destroyed only after both
    /// players have been placed from them.
    /// </summary>
    private void Start()
    {
        // Initialisation __________________________________________________________________
        PoolManager.Instance.Initialisation();
        // Applies the stored effect, music and voice volumes when the scene starts.
        SoundManagerV2.ChangeFxVolume();
        SoundManagerV2.ChangeMusicVolume();
        SoundManagerV2.ChangeVoiceVolume();

        // Instance de tout le pool object __________________________________________________
        PoolInstance();

        // Instantsiation de la camera et du joueur ____________________________________________________________________
        if (GameManager.Instance.IsSolo)
        {
            // Instantiate les joueurs
            GameObject goPlayer_A = Instantiate(prefabPlayer, pos1.position, pos1.rotation) as GameObject;
            GameObject goCamera_A = Instantiate(prefabCam, pos1.position, pos1.rotation) as GameObject;
            // Instantiate les UI
            GameObject goUI = Instantiate(prefabUISolo);

            // Every case sets the body material. Girly and Mister also recolour both gun particle
            // systems, the four muzzle-flash particle systems and the spotlight, and attach an
            // accessory. For Mister the spotlight gets a different Color32 from the particles.
            switch(GameManager.Instance.PlayerColorJ1)
            {
                case ColorPlayer.Jaune:
                    goPlayer_A.GetComponentInChildren<SkinnedMeshRenderer>().material = materialPlayerJaune;
                    break;
                case ColorPlayer.Bleu:
                    goPlayer_A.GetComponentInChildren<SkinnedMeshRenderer>().material = materialPlayerBleu;
                    break;
                case ColorPlayer.Vert:
                    goPlayer_A.GetComponentInChildren<SkinnedMeshRenderer>().material = materialPlayerVert;
                    break;
                case ColorPlayer.Girly:
                    goPlayer_A.GetComponentInChildren<SkinnedMeshRenderer>().material = materialPlayerGirly;
                    goPlayer_A.transform.FindChild("RightGun").FindChild("Particle System").GetComponent<ParticleSystem>().startColor = new Color32(194, 107, 174, 255);
                    goPlayer_A.transform.FindChild("LeftGun").FindChild("Particle System").GetComponent<ParticleSystem>().startColor = new Color32(194, 107, 174, 255);
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash1").FindChild("Particle System1").GetComponent<ParticleSystem>().startColor = new Color32(194, 107, 174, 255);
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash1").FindChild("Particle System2").GetComponent<ParticleSystem>().startColor = new Color32(194, 107, 174, 255);
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash2").FindChild("Particle System1").GetComponent<ParticleSystem>().startColor = new Color32(194, 107, 174, 255);
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash2").FindChild("Particle System2").GetComponent<ParticleSystem>().startColor = new Color32(194, 107, 174, 255);
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("Spotlight").GetComponent<Light>().color = new Color32(194, 107, 174, 255);
                    // This Instantiate overload takes a parent transform, so the accessory becomes
                    // a child of polySurface3. The local position and rotation below are then
                    // relative to that child: 0.597 units up its Y axis and turned 180 degrees
                    // around Y.
                    GameObject goAGirly = Instantiate(acessPlayerGirly, goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("polySurface3")) as GameObject;
                    goAGirly.transform.localPosition = new Vector3(0f, 0.597f, 0f);
                    goAGirly.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                    break;
                case ColorPlayer.Iron:
                    goPlayer_A.GetComponentInChildren<SkinnedMeshRenderer>().material = materialPlayerIron;
                    break;
                case ColorPlayer.Mister:
                    goPlayer_A.GetComponentInChildren<SkinnedMeshRenderer>().material = materialPlayerMister;
                    GameObject goAMister = Instantiate(acessPlayerMister, goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("polySurface3")) as GameObject;
                    goAMister.transform.localPosition = new Vector3(0f, 0.597f, 0f);
                    goAMister.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                    goPlayer_A.transform.FindChild("RightGun").FindChild("Particle System").GetComponent<ParticleSystem>().startColor = new Color32(255, 88, 45, 255);
                    goPlayer_A.transform.FindChild("LeftGun").FindChild("Particle System").GetComponent<ParticleSystem>().startColor = new Color32(255, 88, 45, 255);;
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash1").FindChild("Particle System1").GetComponent<ParticleSystem>().startColor = new Color32(255, 88, 45, 255);;
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash1").FindChild("Particle System2").GetComponent<ParticleSystem>().startColor = new Color32(255, 88, 45, 255);;
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash2").FindChild("Particle System1").GetComponent<ParticleSystem>().startColor = new Color32(255, 88, 45, 255);
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash2").FindChild("Particle System2").GetComponent<ParticleSystem>().startColor = new Color32(255, 88, 45, 255);
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("Spotlight").GetComponent<Light>().color = new Color32(119, 101, 72, 255);
                    break;
            }
        	// PlayerConfig.Player identifies the player for camera lookup and for indexing
        	// activeDeath and deathModel. The turn speed comes from slot 0 of the saved
        	// sensitivities.
        	goPlayer_A.GetComponent<PlayerConfig>().Player = Player.Player1;
            goPlayer_A.GetComponent<PlayerConfig>().TurnSpeedEntity = GameManager.Instance.SensivityPlayers[0];
            // The name matters: Death and Respawn compare goPlayer.name with "Player1" and
            // "Player2" to pick the camera and spawn point.
            goPlayer_A.name = "Player1";
            // Binds the camera to this player's transform and id. Death later retargets it to the
            // animated body, and Respawn sets it back.
            goCamera_A.GetComponent<ThirdPersonCameraController>().Init(goPlayer_A.transform, Player.Player1);
            goCamera_A.name = "CamPlayer1";
            goUI.name = "UISolo";
            // A solo player starts with 3000 gold, while in split screen each player gets 2500.
            GameManager.Instance.GoldPlayers[0] = 3000;
        }
        else
        {
            // Split screen: Player1 is built at pos1 exactly as in solo, but without the solo UI.
            // The split-screen UI is created after both players exist.
            GameObject goPlayer_A = Instantiate(prefabPlayer, pos1.position, pos1.rotation) as GameObject;
            GameObject goCamera_A = Instantiate(prefabCam, pos1.position, pos1.rotation) as GameObject;
            switch(GameManager.Instance.PlayerColorJ1)
            {
                case ColorPlayer.Jaune:
                    goPlayer_A.GetComponentInChildren<SkinnedMeshRenderer>().material = materialPlayerJaune;
                    break;
                case ColorPlayer.Bleu:
                    goPlayer_A.GetComponentInChildren<SkinnedMeshRenderer>().material = materialPlayerBleu;
                    break;
                case ColorPlayer.Vert:
                    goPlayer_A.GetComponentInChildren<SkinnedMeshRenderer>().material = materialPlayerVert;
                    break;
                case ColorPlayer.Girly:
                    goPlayer_A.GetComponentInChildren<SkinnedMeshRenderer>().material = materialPlayerGirly;
                    goPlayer_A.transform.FindChild("RightGun").FindChild("Particle System").GetComponent<ParticleSystem>().startColor = new Color32(194, 107, 174, 255);
                    goPlayer_A.transform.FindChild("LeftGun").FindChild("Particle System").GetComponent<ParticleSystem>().startColor = new Color32(194, 107, 174, 255);
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash1").FindChild("Particle System1").GetComponent<ParticleSystem>().startColor = new Color32(194, 107, 174, 255);
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash1").FindChild("Particle System2").GetComponent<ParticleSystem>().startColor = new Color32(194, 107, 174, 255);
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash2").FindChild("Particle System1").GetComponent<ParticleSystem>().startColor = new Color32(194, 107, 174, 255);
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash2").FindChild("Particle System2").GetComponent<ParticleSystem>().startColor = new Color32(194, 107, 174, 255);
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("Spotlight").GetComponent<Light>().color = new Color32(194, 107, 174, 255);
                    GameObject goAGirly = Instantiate(acessPlayerGirly, goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("polySurface3")) as GameObject;
                    goAGirly.transform.localPosition = new Vector3(0f, 0.597f, 0f);
                    goAGirly.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                    break;
                case ColorPlayer.Iron:
                    goPlayer_A.GetComponentInChildren<SkinnedMeshRenderer>().material = materialPlayerIron;
                    break;
                case ColorPlayer.Mister:
                    goPlayer_A.GetComponentInChildren<SkinnedMeshRenderer>().material = materialPlayerMister;
                    GameObject goAMister = Instantiate(acessPlayerMister, goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("polySurface3")) as GameObject;
                    goAMister.transform.localPosition = new Vector3(0f, 0.597f, 0f);
                    goAMister.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                    goPlayer_A.transform.FindChild("RightGun").FindChild("Particle System").GetComponent<ParticleSystem>().startColor = new Color32(255, 88, 45, 255);
                    goPlayer_A.transform.FindChild("LeftGun").FindChild("Particle System").GetComponent<ParticleSystem>().startColor = new Color32(255, 88, 45, 255);;
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash1").FindChild("Particle System1").GetComponent<ParticleSystem>().startColor = new Color32(255, 88, 45, 255);;
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash1").FindChild("Particle System2").GetComponent<ParticleSystem>().startColor = new Color32(255, 88, 45, 255);;
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash2").FindChild("Particle System1").GetComponent<ParticleSystem>().startColor = new Color32(255, 88, 45, 255);
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash2").FindChild("Particle System2").GetComponent<ParticleSystem>().startColor = new Color32(255, 88, 45, 255);
                    goPlayer_A.transform.FindChild("T_Rot_Rig").FindChild("Spotlight").GetComponent<Light>().color = new Color32(119, 101, 72, 255);
                    break;
            }
            // Same "Player1" name that Death and Respawn match on.
            goPlayer_A.name = "Player1";
            goPlayer_A.GetComponent<PlayerConfig>().Player = Player.Player1;
            goPlayer_A.GetComponent<PlayerConfig>().TurnSpeedEntity = GameManager.Instance.SensivityPlayers[0];
            goCamera_A.GetComponent<ThirdPersonCameraController>().Init(goPlayer_A.transform, Player.Player1);
            goCamera_A.name = "CamPlayer1";

            // Player2 spawns at pos2 and reads its colour from PlayerColorJ2 and its sensitivity
            // from slot 1.
            GameObject goPlayer_B = Instantiate(prefabPlayer, pos2.position, pos2.rotation) as GameObject;
            GameObject goCamera_B = Instantiate(prefabCam, pos2.position, pos2.rotation) as GameObject;
            // Unity expects a single active AudioListener in a scene, so the second camera's
            // listener is removed and sound is heard from Player1's camera.
            Destroy(goCamera_B.GetComponent<AudioListener>());
            switch(GameManager.Instance.PlayerColorJ2)
            {
                case ColorPlayer.Jaune:
                    goPlayer_B.GetComponentInChildren<SkinnedMeshRenderer>().material = materialPlayerJaune;
                    break;
                case ColorPlayer.Bleu:
                    goPlayer_B.GetComponentInChildren<SkinnedMeshRenderer>().material = materialPlayerBleu;
                    break;
                case ColorPlayer.Vert:
                    goPlayer_B.GetComponentInChildren<SkinnedMeshRenderer>().material = materialPlayerVert;
                    break;
                case ColorPlayer.Girly:
                    goPlayer_B.GetComponentInChildren<SkinnedMeshRenderer>().material = materialPlayerGirly;
                    goPlayer_B.transform.FindChild("RightGun").FindChild("Particle System").GetComponent<ParticleSystem>().startColor = new Color32(194, 107, 174, 255);
                    goPlayer_B.transform.FindChild("LeftGun").FindChild("Particle System").GetComponent<ParticleSystem>().startColor = new Color32(194, 107, 174, 255);
                    goPlayer_B.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash1").FindChild("Particle System1").GetComponent<ParticleSystem>().startColor = new Color32(194, 107, 174, 255);
                    goPlayer_B.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash1").FindChild("Particle System2").GetComponent<ParticleSystem>().startColor = new Color32(194, 107, 174, 255);
                    goPlayer_B.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash2").FindChild("Particle System1").GetComponent<ParticleSystem>().startColor = new Color32(194, 107, 174, 255);
                    goPlayer_B.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash2").FindChild("Particle System2").GetComponent<ParticleSystem>().startColor = new Color32(194, 107, 174, 255);
                    goPlayer_B.transform.FindChild("T_Rot_Rig").FindChild("Spotlight").GetComponent<Light>().color = new Color32(194, 107, 174, 255);
                    GameObject goBGirly = Instantiate(acessPlayerGirly, goPlayer_B.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("polySurface3")) as GameObject;
                    goBGirly.transform.localPosition = new Vector3(0f, 0.597f, 0f);
                    goBGirly.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                    break;
                case ColorPlayer.Iron:
                    goPlayer_B.GetComponentInChildren<SkinnedMeshRenderer>().material = materialPlayerIron;
                    break;
                case ColorPlayer.Mister:
                    goPlayer_B.GetComponentInChildren<SkinnedMeshRenderer>().material = materialPlayerMister;
                    GameObject goBMister = Instantiate(acessPlayerMister, goPlayer_B.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("polySurface3")) as GameObject;
                    goBMister.transform.localPosition = new Vector3(0f, 0.597f, 0f);
                    goBMister.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                    goPlayer_B.transform.FindChild("RightGun").FindChild("Particle System").GetComponent<ParticleSystem>().startColor = new Color32(255, 88, 45, 255);
                    goPlayer_B.transform.FindChild("LeftGun").FindChild("Particle System").GetComponent<ParticleSystem>().startColor = new Color32(255, 88, 45, 255);;
                    goPlayer_B.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash1").FindChild("Particle System1").GetComponent<ParticleSystem>().startColor = new Color32(255, 88, 45, 255);;
                    goPlayer_B.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash1").FindChild("Particle System2").GetComponent<ParticleSystem>().startColor = new Color32(255, 88, 45, 255);;
                    goPlayer_B.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash2").FindChild("Particle System1").GetComponent<ParticleSystem>().startColor = new Color32(255, 88, 45, 255);
                    goPlayer_B.transform.FindChild("T_Rot_Rig").FindChild("nurbsCircle11").FindChild("Root").FindChild("MuzzleFlash2").FindChild("Particle System2").GetComponent<ParticleSystem>().startColor = new Color32(255, 88, 45, 255);
                    goPlayer_B.transform.FindChild("T_Rot_Rig").FindChild("Spotlight").GetComponent<Light>().color = new Color32(119, 101, 72, 255);
                    break;
            }
        	// Must be exactly "Player2" for Death and Respawn to find this player's camera and
        	// spawn point.
        	goPlayer_B.name = "Player2";
        	goPlayer_B.GetComponent<PlayerConfig>().Player = Player.Player2;
            goPlayer_B.GetComponent<PlayerConfig>().TurnSpeedEntity = GameManager.Instance.SensivityPlayers[1];
            goCamera_B.GetComponent<ThirdPersonCameraController>().Init(goPlayer_B.transform, Player.Player2);
        	goCamera_B.name = "CamPlayer2";
        	// Sets every slot from 0 to MaxPlayer - 1 to 2500 starting gold.
        	for (int i = 0; i < (int)Player.MaxPlayer; i++) {
                GameManager.Instance.GoldPlayers[i] = 2500;
            }

            // The UI layout follows SceneController.Instance.IsVertical, the same flag that
            // SplitScreen is expected to use for arranging the two cameras.
            if(SceneController.Instance.IsVertical)
            {
                GameObject goUIV = Instantiate(prefabUIVertical);
                goUIV.name = "UIMultiVertical";
            }
            else
            {
                GameObject goUIH = Instantiate(prefabUIHorizontal);
                goUIH.name = "UIMultiHorizontal";
            }
            // Hands both cameras to the scene controller so it can split the viewport between
            // them.
            SceneController.Instance.SplitScreen(goCamera_A, goCamera_B);
        }

        // The general UI is created in both modes, after the mode-specific UI.
        GameObject goUIG = Instantiate(prefabUIGeneral);
        goUIG.name = "UIGeneral";

        // The values are copied here because the marker objects are destroyed just below, and
        // Respawn needs these positions for the rest of the match.
        vecPos1 = pos1.position;
        vecPos2 = pos2.position;
        rotation1 = pos1.rotation;
        rotation2 = pos2.rotation;
        Destroy(pos1.gameObject);
        Destroy(pos2.gameObject);
        Cursor.lockState = CursorLockMode.Locked;
        // FindGameObjectWithTag returns null when no object has the tag. Respawn checks for that
        // before touching the nexus.
        nexus = GameObject.FindGameObjectWithTag("Nexus");
    }

    /// <summary>
    /// Called with a player root that has a PlayerConfig. If a PlayerStandardAnim child exists, it
    /// is always told to play the death animation. The full death sequence runs only when that
    /// child has an Animator and the player is not already dead: stun, retarget the camera, explode
    /// after 2 s, respawn after 4 s. Without a PlayerStandardAnim child the call does nothing.
    /// </summary>
    public void Death(GameObject goPlayer)
    {
        int p = (int)goPlayer.GetComponent<PlayerConfig>().Player;
        anim = goPlayer.GetComponentInChildren<PlayerStandardAnim>();
        if (anim != null)
        {
            anim.Death(true);
            // This guard is what keeps repeated hits during the death window from stacking extra
            // coroutines.
            if (anim.GetComponent<Animator>() && !activeDeath[p])
            {
                // The stun is applied through the PlayerMovement found on the animated child or
                // one of its parents. Respawn finds the same component to lift it.
                anim.transform.GetComponentInParent<PlayerMovement>().Stuned(true);
                activeDeath[p] = true;
                
                // ici on change la camera qui ce centre du coup
                StartCoroutine(Respawn(goPlayer, 4.0f));
                if (goPlayer.GetComponentInChildren<PlayerStandardAnim>() != null)
                {
                    // The camera is chosen by object name, so a player with any other name keeps
                    // its current camera target.
                    if (goPlayer.name == "Player1")
                    {
                        GameManager.Instance.GetCamRef(Player.Player1).GetComponent<ThirdPersonCameraController>().SetMainTarget(goPlayer.GetComponentInChildren<PlayerStandardAnim>().transform, Player.Player1);
                    }
                    else if (goPlayer.name == "Player2")
                    {
                        GameManager.Instance.GetCamRef(Player.Player2).GetComponent<ThirdPersonCameraController>().SetMainTarget(goPlayer.GetComponentInChildren<PlayerStandardAnim>().transform, Player.Player2);
                    }
                }
                
                // Explosion's 2 s delay lets the death animation play before the body is hidden.
                StartCoroutine(Explosion(goPlayer, 2.0f));
            }
        }
        anim = null;
    }

    /// <summary>
    /// After the delay, plays the player's "Explosion" particle system and hides the GameObject
    /// holding the SkinnedMeshRenderer. That object is stored in deathModel[p] so Respawn can show
    /// it again. If no active SkinnedMeshRenderer is found, nothing is stored, and Respawn's null
    /// check then skips re-showing the body.
    /// </summary>
    public IEnumerator Explosion(GameObject goPlayer, float timer)
    {
        yield return new WaitForSeconds(timer);
        int p = (int)goPlayer.GetComponent<PlayerConfig>().Player;
        goPlayer.transform.FindChild("Explosion").GetComponent<ParticleSystem>().Play();
        if (goPlayer.transform.GetComponentInChildren<SkinnedMeshRenderer>() != null)
        {
            deathModel[p] = goPlayer.transform.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
            deathModel[p].SetActive(false);
        }
    }

    /// <summary>
    /// After the delay, puts the player back at its cached spawn point with full life and points
    /// its camera at the root again. It then starts immortality and blinking, takes 5 life from the
    /// nexus, re-shows the body and clears the death state. Players not named "Player1" or
    /// "Player2" keep their position and life but still get the rest.
    /// </summary>
    public IEnumerator Respawn(GameObject goPlayer, float timer)
    {
        yield return new WaitForSeconds(timer);
        EntityBasicStats ebs = goPlayer.GetComponent<EntityBasicStats>();
        int p = (int)goPlayer.GetComponent<PlayerConfig>().Player;
        
        if (goPlayer.name == "Player1")
        {
            goPlayer.transform.position = vecPos1;
            goPlayer.transform.rotation = rotation1;
            ebs.SetLife(ebs.LifeMax);
            GameManager.Instance.GetCamRef(Player.Player1).GetComponent<ThirdPersonCameraController>().SetTarget(goPlayer.transform);
        }
        else if (goPlayer.name == "Player2")
        {
            goPlayer.transform.position = vecPos2;
            goPlayer.transform.rotation = rotation2;
            ebs.SetLife(ebs.LifeMax);
            GameManager.Instance.GetCamRef(Player.Player2).GetComponent<ThirdPersonCameraController>().SetTarget(goPlayer.transform);

        }
        // IsImmortal is set to true before Clignote starts, so Clignote's first check after 0.1 s
        // finds it true and keeps the blinking going.
        ebs.IsImmortal = true;
        StartCoroutine(ebs.Immortal(false, timerImmortalPlayer));
        StartCoroutine(Clignote(deathModel[p], ebs, timerClignotePlayer));
        // Each respawn costs the nexus 5 life, floored at 0. For example, 12 becomes 7, while 3
        // becomes 0 rather than -2.
        if (nexus != null)
        {
            if (nexus.GetComponent<Nexus>().Life_Nexus >= 5)
            {
                nexus.GetComponent<Nexus>().Life_Nexus -= 5;
            }
            else
            {
                nexus.GetComponent<Nexus>().Life_Nexus = 0;
            }
        }
        // Re-shows the body hidden by Explosion and clears the slot so the next death stores a
        // fresh reference.
        if (deathModel[p] != null)
        {
            deathModel[p].SetActive(true);
            deathModel[p] = null;
        }
        anim = goPlayer.GetComponentInChildren<PlayerStandardAnim>();
        if (anim != null)
        {
            // Reverses Death: stops the death animation, removes the stun and clears
            // activeDeath[p]. If the animated child is missing, activeDeath[p] stays true and
            // later Death calls for this player skip the death sequence.
            anim.Death(false);
            anim.transform.GetComponentInParent<PlayerMovement>().Stuned(false);
            activeDeath[p] = false;
        }
        anim = null;
    }

    /// <summary>
    /// One blink step. After the delay it flips the model's visibility, then schedules the next
    /// step for as long as ebs.IsImmortal is true. When immortality ends, it forces the model
    /// visible so the body never stays hidden. Starting from visible, the model is hidden at 0.1 s,
    /// shown at 0.2 s, and so on. A null model ends the chain at once.
    /// </summary>
    public IEnumerator Clignote(GameObject model, EntityBasicStats ebs, float timer)
    {
        yield return new WaitForSeconds(timer);
        if (model != null)
        {
            if (model.activeSelf)
            {
                model.SetActive(false);
            }
            else
            {
                model.SetActive(true);
            }
            if (ebs.IsImmortal)
            {
                // Each later step uses the timerClignotePlayer field, not the timer argument, so
                // only the first delay can differ from the field.
                StartCoroutine(Clignote(model, ebs, timerClignotePlayer));
            }
            else
            {
                model.SetActive(true);
            }
        }
    }

    #region PoolInstance
    /// <summary>
    /// Creates the pooled clones up front, so that later requests can be served by key instead of
    /// instantiating on demand. Each block makes its count of clones, names them and adds them
    /// under a string key. That key is what other code must use, and for several types it differs
    /// from the clone name. A count of zero or less adds nothing for that type.
    /// </summary>
    private void PoolInstance()
    {
        // Instanciation des diff clones dans pool ===========================================
        // Instance de toutes les pieces pour les canon piece
        for (int j = 0; j < this.nbInstanceGold; ++j)
        {
            GameObject g = Instantiate(this.prefabGold);
            g.name = "Boulon";
            PoolManager.Instance.AddObjectInPool("Boulon", g);
        }
		for (int j = 0; j < this.nbBonusLife; ++j)
		{
			GameObject g = Instantiate(this.prefabBonusLife);
			g.name = "Bonus";
			PoolManager.Instance.AddObjectInPool("Bonus", g);
		}

        // Instanciation de toutes les particules d'étincelles du Taser
        for (int j = 0; j < this.nbInstanceElectrikParticle; ++j)
        {
            GameObject g = Instantiate(prefabElectrikParticle);
            g.name = "ElectrikParticle";
            PoolManager.Instance.AddObjectInPool("ElectrikParticles", g);
        }

		for (int j = 0; j < this.nbInstanceImpactParticle; ++j)
		{
			GameObject g = Instantiate(prefabImpactParticle);
			g.name = "EtincelleParticle";
			PoolManager.Instance.AddObjectInPool("EtincelleParticles", g);
		}

        for (int j = 0; j < this.nbInstanceExplosionParticle; ++j)
        {
            GameObject g = Instantiate(prefabExplosionParticle);
            g.name = "ExplosionParticle";
            PoolManager.Instance.AddObjectInPool("ExplosionParticle", g);
        }

        for (int j = 0; j < this.nbInstanceSmoke; ++j)
        {
            GameObject g = Instantiate(prefabSmokeParticle);
            g.name = "SmokeParticle";
            PoolManager.Instance.AddObjectInPool("SmokeParticles", g);
        }

        for (int j = 0; j < this.nbInstanceRocketSmoke; ++j)
        {
            GameObject g = Instantiate(prefabSmokeRocketParticle);
            g.name = "SmokeRocketParticle";
            PoolManager.Instance.AddObjectInPool("SmokeRocketParticles", g);
        }

        for (int j = 0; j < this.nbInstanceExlposionRocket; ++j)
        {
            GameObject g = Instantiate(prefabExplosionRocketParticle);
            g.name = "ExplosionRocketParticle";
            PoolManager.Instance.AddObjectInPool("ExplosionRocketParticles", g);
        }
        
        for (int j = 0; j < this.nbInstanceTrapDestruction; ++j)
        {
            GameObject g = Instantiate(prefabTrapDestruction);
            g.name = "ExplosionTrapParticle";
            PoolManager.Instance.AddObjectInPool("ExplosionTrapParticles", g);
        }

        for (int j = 0; j < this.nbInstanceTRotHit; ++j)
        {
            GameObject g = Instantiate(prefabTRotHit);
            g.name = "TRotHitParticle";
            PoolManager.Instance.AddObjectInPool("TRotHitParticles", g);
        }

        // Extra pools come from the inspector array. A null array is skipped, and entries sharing
        // a PoolName pass the same key to AddObjectInPool.
        if(cutMeshData != null)
        {
            for(int l = 0; l < cutMeshData.Length; ++l)
            {
                for(int l1 = 0; l1 < cutMeshData[l].nbInstancePref; ++l1)
                {
                    GameObject g = Instantiate(cutMeshData[l].meshPrefab);
                    g.name = cutMeshData[l].PoolName;
                    PoolManager.Instance.AddObjectInPool(cutMeshData[l].PoolName, g);
                }
            }
        }
    }
    #endregion
}
