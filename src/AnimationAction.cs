using UnityEngine;

public class AnimationAction : MonoBehaviour {

    /// <summary>
    /// Использована ли анимация.
    /// </summary>
    public bool IsUsed;

    /// <summary>
    /// Позиция в начале
    /// </summary>
    public Vector3 InitPosition;

    /// <summary>
    /// Вращение в начале
    /// </summary>
    public Vector3 InitRotation;

    /// <summary>
    /// Анимация.
    /// </summary>
    public Animation TargetAnimation;


    /// <summary>
    /// The start pose is captured once, so Refresh can put the object back after the animation has
    /// moved it.
    /// </summary>
    public void Awake()
    {
        IsUsed = false;
        InitPosition = transform.localPosition;
        InitRotation = transform.localEulerAngles;
    }

    /// <summary>
    /// Обновляет данные.
    /// </summary>
    public void Refresh()
    {
        TargetAnimation.Stop();
        IsUsed = false;
        transform.localEulerAngles = InitRotation;
        transform.localPosition = InitPosition;
    }

    public void OnCollisionEnter(Collision _col)
    {
        // Plays only on the first player contact, until Refresh clears IsUsed.
        if (IsUsed) return;
        if (!_col.gameObject.CompareTag("Player")) return;

        TargetAnimation.Play();
        IsUsed = true;
    }

}
