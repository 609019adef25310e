using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Connector : MonoBehaviour
{

    /// <summary>
    /// Использовано ли отдельно.
    /// </summary>
    public bool IsStartUsed;

    /// <summary>
    /// Использован ли коннектор.
    /// </summary>
    public bool IsUsed;

    /// <summary>
    /// Время завершения. 0, если моментальное.
    /// </summary>
    public float TimeToInvoke;

    /// <summary>
    /// Позиции.
    /// </summary>
    public Vector3 InitPosition;
    public Vector3 InitRotation;
    public float TimeToHide = -1;
    public int HitsCount;
    public int NeedHits = 1;


    public int GroupID = -1;
    public Vector3 Velocity;

    public void Awake()
    {
        InitPosition = transform.localPosition;
        InitRotation = transform.localEulerAngles;

        // Start-used pieces are dynamic from the start and ignore all collisions. The rest stay
        // kinematic until they break.
        GetComponent<Rigidbody>().isKinematic = !IsStartUsed;
        GetComponent<Rigidbody>().useGravity = IsStartUsed;
    }

    /// <summary>
    /// Обновляет данные.
    /// </summary>
    public void Refresh()
    {
        gameObject.SetActive(true);

        IsUsed = false;
        transform.localEulerAngles = InitRotation;
        transform.localPosition = InitPosition;
        GetComponent<Rigidbody>().isKinematic = !IsStartUsed;
        GetComponent<Rigidbody>().useGravity = IsStartUsed;

        // Drops any pending delayed Destruction or Hide, so neither can fire after the reset.
        CancelInvoke();
        HitsCount = 0;
    }

    /// <summary>
    /// Столкновение.
    /// </summary>
    /// <param name="_col"></param>
    public void OnCollisionEnter(Collision _col)
    {
        if (IsStartUsed) return;

        if (IsUsed) return;
        if (!_col.gameObject.CompareTag("Player")) return;
        Velocity = _col.relativeVelocity;

        // Breaks on hit NeedHits + 1. With NeedHits 1, the first hit only counts and the second
        // one breaks.
        if (HitsCount >= NeedHits)
        {
            IsUsed = true;
            // Every other connector with the same group breaks at once with the velocity of this
            // hit; this one breaks below.
            if (GroupID != -1)
            {
                for (int i = 0; i < Level.Instance.Connectors.Count; i++)
                {
                    if (Level.Instance.Connectors[i].GroupID == GroupID && Level.Instance.Connectors[i] != this)
                    {
                        Level.Instance.Connectors[i].Velocity = Velocity;
                        Level.Instance.Connectors[i].Destruction();
                    }
                }
            }

            if (TimeToInvoke == 0)
            {

                Destruction();
            }
            else
            {
                Invoke("Destruction", TimeToInvoke);
            }
        }
        else
        {
            HitsCount++;
        }
    }

    /// <summary>
    /// Слом.
    /// </summary>
    public void Destruction()
    {
        if (IsStartUsed) return;
        IsUsed = true;
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().useGravity = true;
        // The stored velocity is in world space, so it is applied as a world force.
        GetComponent<Rigidbody>().AddForce(Velocity);
        // A TimeToHide of zero or less leaves the broken piece visible.
        if (TimeToHide > 0)
        {
            Invoke("Hide", TimeToHide);
        }
    }

    /// <summary>
    /// Скрывает объект.
    /// </summary>
    public void Hide()
    {
        if (IsStartUsed) return;

        gameObject.SetActive(false);

    }


}
