using UnityEngine;
/// <summary>
/// Уменьшает размер игрока при касании бедром.
/// </summary>
public class Dicreaser : MonoBehaviour
{

    public void OnTriggerEnter(Collider _col)
    {
        if (!_col.CompareTag("Player")) return;
        RagdollHelper _ph = _col.GetComponent<RagdollHelper>();

        if (_ph == null) return;
        // Only the hip triggers, so one pass shrinks the player once rather than once per limb.
        if (_ph.Part != ERagdollPart.HIP) return;
        _ph.ChangeScale(true);
    }

}
