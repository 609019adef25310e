/*
 * A platform that, on the player's first touch during play, carries the player off, either by
 * playing its Animation when Path is empty or by moving along an iTweenPath. The chosen ragdoll
 * part can be snapped to a Joint and held by it, and a screen sprite can flash during the ride. In
 * animation mode the ride ends when Update sees the clip stop. In path mode it ends through
 * CompletePath, which releases the player and flips the platform before calling Complete. Complete
 * hides the platform and may refresh the level's items; Refresh restores the platform.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Перемещающая платформа.
/// </summary>
public class MovingArea : MonoBehaviour
{

    /// <summary>
    /// Объект игрока.
    /// </summary>
    public RagdollHelper Target;

    /// <summary>
    /// Объект, скрываемый при старте.
    /// </summary>
    public GameObject GO;

    /// <summary>
    /// Need part.
    /// </summary>
    public ERagdollPart NeedPart = ERagdollPart.HIP;

    /// <summary>
    /// Is used.
    /// </summary>
    public bool IsUsed;
    /// <summary>
    /// Позиция.
    /// </summary>
    public Vector3 InitPosition;

    /// <summary>
    /// Вращение.
    /// </summary>
    public Vector3 InitRotation;

    /// <summary>
    /// Сброс.
    /// </summary>
    public bool IsNeedRestoreLevelAfterEnd;

    /// <summary>
    /// Ссылки на объект, куда зацепится игрок.
    /// </summary>
    public UnityEngine.Joint RootJoint;

    /// <summary>
    /// Нужно ли цеплять игрока.
    /// </summary>
    public bool IsNeedJoint = true;

    /// <summary>
    /// Нужно ли скрывать при старте.
    /// </summary>
    public bool IsNeedHideInStart;

    public iTweenPath Path;

    /// <summary>
    /// Нужен ли эффект экрана.
    /// </summary>
    public bool IsNeedScreenEffect;

    public void Awake()
    {
        IsUsed = false;
        InitPosition = transform.localPosition;
        InitRotation = transform.localEulerAngles;

        // Awake sets the screen sprite to transparent white, so no flash shows before a ride.
        if (WindowsManager_UUI.Instance.ScreenSprite != null)
        {
            WindowsManager_UUI.Instance.ScreenSprite.color = new Color(1, 1, 1, 0);
        }

        if (RootJoint == null)
        {
            // If no joint is assigned, the first Joint found on this object or its children is
            // used.
            RootJoint = GetComponentInChildren<UnityEngine.Joint>();
        }
    }

    /// <summary>
    /// Refresh data.
    /// </summary>
    public void Refresh()
    {
        iTween.Stop(gameObject);

        RootJoint.connectedBody = null;
        gameObject.SetActive(true);


        if (IsNeedHideInStart)
        {
            GO.SetActive(true);
        }

        if (Path == null)
        {
            GetComponent<Animation>().Stop();
        }

        IsUsed = false;
        transform.localEulerAngles = InitRotation;
        transform.localPosition = InitPosition;
    }

    /// <summary>
    /// Spawn action.
    /// </summary>
    /// <param name="_col"></param>
    public void OnTriggerEnter(Collider _col)
    {
        if (IsUsed) return;

        if (!PlayerData.IsPlaying) return;

        if (!_col.CompareTag("Player")) return;

        if (Path == null)
        {
            GetComponent<Animation>().Play();
        }
        else
        {
            iTween.MoveTo(gameObject, iTween.Hash(
                "path", Path.nodes.ToArray(),
                "speed", 5f,
                "easetype", iTween.EaseType.linear,
                "oncomplete", "CompletePath", "oncompletetarget", gameObject));
        }

        IsUsed = true;

        Target = RagdollHelper.GetHelper(NeedPart);

        if (IsNeedJoint)
        {
            // The part is moved onto the joint before it is connected, so the link starts with no
            // gap.
            Target.transform.position = RootJoint.transform.position;
            RootJoint.connectedBody = Target.Body;
        }

        if (IsNeedHideInStart)
        {
            GO.SetActive(false);
        }
    }

    /// <summary>
    /// Update action.
    /// </summary>
    public void Update()
    {
        if (!IsUsed) return;


        if (IsNeedScreenEffect)
        {
            if (WindowsManager_UUI.Instance.ScreenSprite != null)
            {
                // Each colour channel ping-pongs at its own rate; at Time.time 0.2 the colour is
                // (0.2, 0.6, 1.0).
                WindowsManager_UUI.Instance.ScreenSprite.color = new Color(
                Mathf.PingPong(Time.time * 1.0f, 1),
                Mathf.PingPong(Time.time * 3.0f, 1),
                Mathf.PingPong(Time.time * 5.0f, 1),
                1);
            }
        }
        // Path mode ends through the iTween callback, so the per-frame completion check below
        // applies only to animation mode.
        if (Path != null) return;

        // Complete runs on the first frame in which the animation is no longer playing.
        if (GetComponent<Animation>().isPlaying) return;

        Complete();
    }


    public void Complete()
    {
        IsUsed = false;
        gameObject.SetActive(false);
        RootJoint.connectedBody = null;
        if (WindowsManager_UUI.Instance.ScreenSprite != null)
        {
            WindowsManager_UUI.Instance.ScreenSprite.color =
                new Color(1, 1, 1, 0);

        }
        if (IsNeedRestoreLevelAfterEnd) Level.Instance.RefreshItems();
    }

    public void CompletePath()
    {
        RootJoint.connectedBody = null;
        // After releasing the player, the platform rotates to an X angle of 180 over one second,
        // and iTween then calls Complete by name.
        iTween.RotateTo(gameObject, iTween.Hash(
                "rotation", new Vector3(180, 0f, 0f),
                "easetype", iTween.EaseType.linear,
                "time", 1f,
                "oncomplete", "Complete", "oncompletetarget", gameObject));
    }
}
