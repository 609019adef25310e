/*
 * While a player collider stays inside, it accelerates that collider along this area's forward
 * axis by the level's AreaForcePower times ForcePercent.
 */
using UnityEngine;

public class ForceArea : MonoBehaviour
{

    /// <summary>
    /// Процент силы.
    /// </summary>
    public float ForcePercent = 1;

    public void OnTriggerStay(Collider _col)
    {
        if (!_col.CompareTag("Player")) return;
        _col.GetComponent<Rigidbody>().AddForce(transform.TransformDirection(Vector3.forward) 
            * Level.Instance.AreaForcePower * ForcePercent, ForceMode.Acceleration);
    }

}
