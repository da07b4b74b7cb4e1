/*
 * Drives this wall's shader from the players' shooting. Each frame, for one player in solo or two
 * otherwise, it checks whether that player is firing at an object tagged MagneticWall without
 * overheating. After a short hold it writes the hit point, its distance to the wall and an isShot
 * flag into the material. When firing stops, a per-player timer makes the effect linger briefly.
 * Start must run first, because it caches the material and fills the players array that Update
 * indexes.
 */
using UnityEngine;

public class MagneticWall : MonoBehaviour
{

    [SerializeField]
    Shader magneticWallShader;
    Material magneticWallMaterial;
    Texture magneticWallTexture;

    //Directions du shoot.
    GameObject[] players = new GameObject[2];
    Vector3[] startPositions = new Vector3[2];
    bool[] isPlayingShaderShot = new bool[2];
    
    float[] timerShaderShot = new float[2];
    float maxTimerDelay = 0.1f;

    // Use this for initialization
    void Start()
    {
        // Renderer.material gives this renderer its own material instance, so the shader swap and
        // the parameters set below affect only this wall.
        magneticWallMaterial = GetComponent<Renderer>().material;
        magneticWallTexture = magneticWallMaterial.mainTexture;
        magneticWallMaterial.shader = magneticWallShader;

        // Start initialization of players.
        players[0] = GameObject.Find("Player1");

        if (!GameManager.Instance.IsSolo)
            players[1] = GameObject.Find("Player2");
    }

    // Update is called once per frame
    void Update()
    {
        // The loop bound must match Start, which only looks up Player2 outside solo; otherwise
        // players[1] would be read while empty.
        for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
        {
            RaycastHit shootPoint = players[i].GetComponent<AttackStats>().GetShootPoint();

            // Shoot.
            if (players[i].GetComponent<AttackStats>().IsInFire1() || players[i].GetComponent<AttackStats>().IsInFire2())
            {
                if (!players[i].GetComponent<ArtilleurAttackController>().Overheat && shootPoint.collider != null && shootPoint.transform.tag == "MagneticWall")
                {
                    isPlayingShaderShot[i] = true;
                }
                else
                {
                    isPlayingShaderShot[i] = false;
                }
            }
            // Not shot.
            else
            {
                isPlayingShaderShot[i] = false;
            }

            // Target is reached.
            if (isPlayingShaderShot[i])
            {
                timerShaderShot[i] += Time.deltaTime;
                // The effect shows only after the timer passes maxTimerDelay. At 60 fps, about
                // 0.0167 s per frame, that takes seven frames, since 7 × 0.0167 ≈ 0.117 > 0.1.
                if (timerShaderShot[i] > maxTimerDelay)
                {
                    startPositions[i] = shootPoint.point;
                    float shootSphereDistance = Vector3.Distance(startPositions[i], this.transform.position);

                    magneticWallMaterial.SetVector("positionShot", startPositions[i]);
                    magneticWallMaterial.SetTexture("_MainTex", magneticWallTexture);
                    magneticWallMaterial.SetFloat("distanceStart", shootSphereDistance);
                    magneticWallMaterial.SetInt("isShot", 1);
                }
            }

            // Timer ended.
            else if (timerShaderShot[i] > maxTimerDelay)
            {
                // Clamping a long hold back to maxTimerDelay caps the fade-out below at 0.1 s,
                // about six frames at 60 fps.
                timerShaderShot[i] = maxTimerDelay;
            }

            // Timer is finishing.
            else if (timerShaderShot[i] >= 0f)
            {
                // Timers start at zero, so the first idle frame also lands here once before the
                // timer goes negative. The effect keeps following the current shoot point until
                // then.
                timerShaderShot[i] -= Time.deltaTime;

                startPositions[i] = players[i].GetComponent<AttackStats>().GetShootPoint().point;
                float shootSphereDistance = Vector3.Distance(startPositions[i], this.transform.position);

                magneticWallMaterial.SetVector("positionShot", startPositions[i]);
                magneticWallMaterial.SetTexture("_MainTex", magneticWallTexture);
                magneticWallMaterial.SetFloat("distanceStart", shootSphereDistance);
                magneticWallMaterial.SetInt("isShot", 1);
            }

            // No shot effect (nor one of player one's still showing).
            else if (i == 0 || timerShaderShot[0] < 0f)
            {
                magneticWallMaterial.SetInt("isShot", 0);
            }

            // Shader for player distance.
            float playerSphereDistance = Vector3.Distance(players[i].transform.position, this.transform.position);
            // distanceStart is written again here with the player's distance, so after each
            // iteration the material holds this value rather than the shot distance.
            magneticWallMaterial.SetVector("positionPlayer", players[i].transform.position);
            magneticWallMaterial.SetTexture("_MainTex", magneticWallTexture);
            magneticWallMaterial.SetFloat("distanceStart", playerSphereDistance);
        }
    }
}
