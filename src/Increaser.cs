using UnityEngine;

/// <summary>
/// Увеличивающий объект.
/// </summary>
public class Increaser : MonoBehaviour
{
    public void OnTriggerEnter(Collider _col)
    {
        if (!_col.CompareTag("Player")) return;

        RagdollHelper _ph = _col.GetComponent<RagdollHelper>();
        if (_ph == null) return;

        if (_ph.Part != ERagdollPart.SPINE) return;
        _ph.ChangeScale(false);


    }
}
