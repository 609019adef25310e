/*
 * Moves the object back and forth between StartPoint and EndPoint in world space through a
 * four-state cycle: wait at the start, travel to the end, wait at the end, travel back. DeltaTime
 * is shared by all four states: while waiting it counts seconds down, and while travelling it
 * holds the interpolation fraction. Start does nothing, so movement begins only when State is set
 * to a value other than NONE, which Update ignores.
 */
using UnityEngine;

public class AutoMoveUpdated : MonoBehaviour
{
    public enum EMoveState : int
    {
        NONE = 0,
        ON_START = 1,
        ON_END = 2,
        TO_START = 3,
        TO_END = 4,
    }


    public Vector3 StartPoint;
    public Vector3 EndPoint;
    public Vector3 Axis;

    public float Distance = 5.0f;
    public float Speed = 0.5f;

    public float WaitTimeOnEnd;
    public float WaitTimeOnStart;

    public EMoveState State;

    public float DeltaTime;

    // Use this for initialization

    void Start()
    {

    }

    [ContextMenu("Create Move Line")]
    public void CreateLine()
    {
        StartPoint = transform.position;
        EndPoint = StartPoint + Axis * Distance;
    }

    // Update is called once per frame
    void Update()
    {
        switch (State)
        {
            case EMoveState.ON_START:
                DeltaTime -= Time.deltaTime;
                if (DeltaTime <= 0)
                {
                    DeltaTime = 0;
                    State = EMoveState.TO_END;
                }
                break;
            case EMoveState.TO_END:
                // The fraction grows by Speed per second, so Speed 0.5 makes each leg last two
                // seconds; on arrival the position is snapped to the endpoint and the wait time is
                // loaded.
                DeltaTime += Time.deltaTime * Speed;
                transform.position = Vector3.Lerp(StartPoint, EndPoint, DeltaTime);
                if (DeltaTime >= 1.0f)
                {
                    DeltaTime = WaitTimeOnEnd;
                    transform.position = EndPoint;
                    State = EMoveState.ON_END;

                }
                break;
            case EMoveState.ON_END:
                DeltaTime -= Time.deltaTime;
                if (DeltaTime <= 0)
                {
                    DeltaTime = 0;
                    State = EMoveState.TO_START;
                }
                break;
            case EMoveState.TO_START:
                DeltaTime += Time.deltaTime * Speed;
                transform.position = Vector3.Lerp(EndPoint, StartPoint, DeltaTime);
                if (DeltaTime >= 1.0f)
                {
                    DeltaTime = WaitTimeOnStart;
                    transform.position = StartPoint;
                    State = EMoveState.ON_START;
                }
                break;
        }
    }
}
