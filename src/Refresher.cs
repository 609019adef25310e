using UnityEngine;

/// <summary>
/// Refresher.
/// </summary>
public class Refresher : MonoBehaviour
{
    /// <summary>
    /// Start pos.
    /// </summary>
    public Vector3 InitPosition;

    /// <summary>
    /// Start rot.
    /// </summary>
    public Vector3 InitRotation;


    /// <summary>
    /// Start angularForce.
    /// </summary>
    public Vector3 InitAngularForce;

    /// <summary>
    /// Start force.
    /// </summary>
    public Vector3 InitForce;



    public void OnEnable()
    {
        // The world pose is recaptured on every enable. The initial velocities are applied here
        // and again on every level change.
        InitPosition = transform.position;
        InitRotation = transform.eulerAngles;
        GetComponent<Rigidbody>().angularVelocity = InitAngularForce;
        GetComponent<Rigidbody>().velocity = InitForce;
        Level.OnChangeSystem += Refresh;
    }

    public void OnDisable()
    {
        Level.OnChangeSystem -= Refresh;
    }

    /// <summary>
    /// Refresh action.
    /// </summary>
    public void Refresh()
    {
        transform.position = InitPosition;
        transform.eulerAngles = InitRotation;
        GetComponent<Rigidbody>().angularVelocity = InitAngularForce;
        GetComponent<Rigidbody>().velocity = InitForce;
    }
}
