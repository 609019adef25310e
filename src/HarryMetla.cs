/*
 * When the player enters this trigger during play, the code turns the ragdoll off and parents the
 * player to this object. It then drives the player's pose from Root through FinalIK's GenericPoser
 * and carries the player along an iTweenPath. At the end, CompletePath detaches the player, hides
 * the object and turns the ragdoll back on. PlayerData.IsPauseMagnitude stays true for the ride.
 * Refresh runs on every level change; it undoes all of this and puts the player back at the
 * level's start.
 */
using UnityEngine;

/// <summary>
/// Объект, уносящий игрока по пути.
/// </summary>
public class HarryMetla : MonoBehaviour
{

    public Transform Root;
    public Vector3 InitPosition;
    public Vector3 InitRotation;
    public bool IsUsed;
    public iTweenPath Path;

    public RootMotion.FinalIK.Demos.GenericPoser Poser;

    public GameObject Effect;

    /// <summary>
    /// The pose is captured once. Refresh stays subscribed to level changes until the object is
    /// destroyed, so every level reset brings it back.
    /// </summary>
    public void Start()
    {
        IsUsed = false;
        PlayerData.IsPauseMagnitude = false;
        InitPosition = transform.localPosition;
        InitRotation = transform.localEulerAngles;
        Effect.SetActive(false);
        Level.OnChangeSystem += Refresh;
    }

    public void OnDestroy()
    {
        Level.OnChangeSystem -= Refresh;
    }

    [ContextMenu("Refresh FirstPoint")]
    public void FirstPoint()
    {
        Path.nodes[0] = transform.position;
    }

    public void Refresh()
    {
        iTween.Stop(gameObject);


        gameObject.SetActive(true);
        transform.localEulerAngles = InitRotation;
        transform.localPosition = InitPosition;

        IsUsed = false;

        PlayerData.IsPauseMagnitude = false;

        GetComponent<Collider>().enabled = true;

        if (Poser != null)
        {
            Poser.weight = 0;
        }

        Effect.SetActive(false);

        // This runs on every level change, even if the ride was never taken, so each level change
        // moves the player to the level's start position here.
        Player.CachedTransform.parent = null;
        Player.CachedTransform.position = Level.Instance.PlayerPosition.position;
        Player.CachedTransform.eulerAngles = Level.Instance.PlayerPosition.localEulerAngles + Player.Instance.DeltaAngle;
    }

    public void OnTriggerEnter(Collider _col)
    {
        if (!_col.CompareTag("Player")) return;

        if (!PlayerData.IsPlaying) return;

        if (IsUsed) return;

        RagdollHelper helper = RagdollHelper.GetHelper(ERagdollPart.HIP);

        Poser = Player.Instance.GetComponent<RootMotion.FinalIK.Demos.GenericPoser>();

        // If the hip helper or the player's GenericPoser is missing, nothing changes, and the
        // trigger can fire again.
        if (helper == null || Poser == null) return;

        Player.Instance.DeactivateRagdoll();

        Player.CachedTransform.parent = transform;
        Player.CachedTransform.localPosition = Vector3.zero;
        Player.CachedTransform.localEulerAngles = Vector3.zero;

        Poser.poseRoot = Root;
        // AutoMapping runs after poseRoot is assigned, so it maps against this object's Root
        // before weight 1 applies the pose.
        Poser.AutoMapping();
        Poser.weight = 1;


        IsUsed = true;

        PlayerData.IsPauseMagnitude = true;

        // When the path ends, iTween calls CompletePath on this object by name; the speed is fixed
        // at 5 whatever the path length.
        iTween.MoveTo(gameObject,
            iTween.Hash("path", Path.nodes.ToArray(),
                "speed", 5f,
                "easetype", iTween.EaseType.linear,
                "looktime", 3f,
                "orienttopath", true,
                  "oncomplete", "CompletePath", "oncompletetarget", gameObject));
        Effect.SetActive(true);

    }


    public void CompletePath()
    {
        Effect.SetActive(true);
        GetComponent<Collider>().enabled = false;
        Player.CachedTransform.parent = null;
        gameObject.SetActive(false);

        Poser.weight = 0;
        Player.Instance.ActivateRagdoll();

        PlayerData.IsPauseMagnitude = false;
    }
}
