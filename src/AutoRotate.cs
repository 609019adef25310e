using UnityEngine;

public class AutoRotate : MonoBehaviour
{

    /// <summary>
    /// Is need set axis.
    /// </summary>
    public bool IsRandom;

    /// <summary>
    /// Axis.
    /// </summary>
    public Vector3 Axis;

    /// <summary>
    /// Angle delta.
    /// </summary>
    public float AngleDelta;

    /// <summary>
    /// Min speed.
    /// </summary>
    public float MinSpeed = 1;

    /// <summary>
    /// Max speed.
    /// </summary>
    public float MaxSpeed = 5;

    /// <summary>
    /// Loop type.
    /// </summary>
    public iTween.LoopType LoopType = iTween.LoopType.pingPong;

    /// <summary>
    /// Easy type.
    /// </summary>
    public iTween.EaseType EasyType = iTween.EaseType.linear;

    // Use this for initialization
    void Start()
    {
        if (IsRandom)
        {
            // Random axis components lie in -1 to 1 and are not normalized, so the swing size
            // varies per object.
            Axis = new Vector3(
            Random.Range(-1.0f, 1.0f),
            Random.Range(-1.0f, 1.0f),
            Random.Range(-1.0f, 1.0f));
        }
        // The start is shifted back by AngleDelta so the tween swings evenly. Example: AngleDelta
        // 15 on Y swings from -15 to +15 around the placed pose.
        transform.localEulerAngles -= Axis * AngleDelta;
        iTween.RotateTo(gameObject, iTween.Hash(
            "rotation", transform.localEulerAngles + Axis * AngleDelta * 2,
            "isLocal", true,
            "looptype", LoopType,
            "easetype", EasyType,
            "speed", Random.Range(MinSpeed, MaxSpeed)
            ));
    }
}
