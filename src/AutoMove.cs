/*
 * Moves the object along an iTweenPath with iTween, using linear easing, the chosen loop type and
 * a speed picked once per launch between MinSpeed and MaxSpeed, optionally after Delay seconds.
 * Two context-menu helpers rewrite the first path nodes from the current position, so the path
 * must already hold at least two nodes, or three for the linear move.
 */
using UnityEngine;

public class AutoMove : MonoBehaviour
{

    /// <summary>
    /// Path.
    /// </summary>
    public iTweenPath Path;

    /// <summary>
    /// Distiance.
    /// </summary>
    public float Distance;

    /// <summary>
    /// Ax.
    /// </summary>
    public Vector3 Axis = Vector3.forward;

    /// <summary>
    /// Min speed.
    /// </summary>
    public float MinSpeed = 5;

    /// <summary>
    /// Max speed.
    /// </summary>
    public float MaxSpeed = 20;

    /// <summary>
    /// Delay.
    /// </summary>
    public float Delay;

    /// <summary>
    /// type.
    /// </summary>
    public iTween.LoopType LoopType = iTween.LoopType.pingPong;

    // Use this for initialization

    void Start()
    {
        if (Delay > 0)
        {
            // Launch is invoked by its name string, so renaming the method stops delayed starts.
            Invoke("Launch", Delay);

        }
        else
        {
            Launch();
        }

    }

    /// <summary>
    /// Launch instance.
    /// </summary>
    public void Launch()
    {
        iTween.MoveTo(gameObject, iTween.Hash("path", Path.nodes.ToArray(),
            "speed", Random.Range(MinSpeed, MaxSpeed),
            "easetype", iTween.EaseType.linear,
            "looptype", LoopType
            ));
    }


    /// <summary>
    /// Refresh poids.
    /// </summary>
    [ContextMenu("Refresh Point")]
    public void FirstPoint()
    {

        Vector3 _one = transform.position;
        Vector3 _two = transform.position;

        if (Axis.x > 0)
        {
            // For each axis whose Axis component is positive, node 0 gets ±Distance with the sign
            // of the current coordinate and node 1 the mirror: x = 3 with Distance 4 gives 4 and
            // -4, and x = -2 gives -4 and 4. The other coordinates keep the current position.
            _one.x = _one.x > 0 ? Distance : -Distance;
            _two.x = -_one.x;
        }

        if (Axis.y > 0)
        {
            _one.y = _one.y > 0 ? Distance : -Distance;
            _two.y = -_one.y;
        }

        if (Axis.z > 0)
        {
            _one.z = _one.z > 0 ? Distance : -Distance;
            _two.z = -_one.z;
        }

        Path.nodes[0] = _one;
        Path.nodes[1] = _two;
    }


    /// <summary>
    /// Refresh Configuration.
    /// </summary>
    [ContextMenu("Create Linear Move")]
    public void CreateLinearMove()
    {
        LoopType = iTween.LoopType.loop;
        Path.nodes[0] = transform.position;
        Path.nodes[1] = transform.position + Axis * Distance;
        Path.nodes[2] = transform.position;
    }
}
