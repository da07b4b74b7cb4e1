using UnityEngine;

/// <summary>
/// Caméra à la troisième personne d'un joueur : suit sa cible et tourne avec ses inputs TurnHorizontal / TurnVertical.
/// Le joueur reprend son angle Y (PlayerMovement) et tire dans son axe (AttackStats).
/// </summary>
public class ThirdPersonCameraController : MonoBehaviour
{
    #region VARIABLES

    [Tooltip("Position de la caméra par rapport à la cible, dans le repère de la caméra")]
    [SerializeField]
    private Vector3 offset = new Vector3(0f, 2f, -5f);

    [SerializeField]
    private float minPitch = -40f;

    [SerializeField]
    private float maxPitch = 60f;

    private Transform target;
    private Player player;
    private float yaw;
    private float pitch;

    #endregion

    #region FUNCTIONS

    public void Init(Transform target, Player player)
    {
        SetMainTarget(target, player);
        yaw = target.eulerAngles.y;
        GameManager.Instance.SetCamRef(gameObject, player);
        Follow();
    }

    public void SetMainTarget(Transform target, Player player)
    {
        this.target = target;
        this.player = player;
    }

    public void SetTarget(Transform target)
    {
        this.target = target;
    }

    private void LateUpdate()
    {
        float sensivity = GameManager.Instance.SensivityPlayers[(int)player] * Time.deltaTime;
        yaw += InputManager.Instance.GetAxisInput(InputManager.InputFocus.TurnHorizontal, player) * sensivity;
        pitch = Mathf.Clamp(pitch - InputManager.Instance.GetAxisInput(InputManager.InputFocus.TurnVertical, player) * sensivity, minPitch, maxPitch);
        Follow();
    }

    // Place la caméra derrière la cible, orientée selon yaw / pitch
    private void Follow()
    {
        transform.rotation = Quaternion.Euler(pitch, yaw, 0f);
        transform.position = target.position + transform.rotation * offset;
    }

    #endregion
}
