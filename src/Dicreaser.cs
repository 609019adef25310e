using UnityEngine;
/// <summary>
/// Уменьшает размер игрока при касании бедром.
/// </summary>
public class Dicreaser : MonoBehaviour
{

    public void OnTriggerEnter(Collider _col)
    {
        if (!_col.CompareTag("Player")) return;
        RagdollHelper helper = _col.GetComponent<RagdollHelper>();

        if (helper == null) return;
        // Only the hip triggers, so one pass shrinks the player once rather than once per limb.
        if (helper.Part != ERagdollPart.HIP) return;
        helper.ChangeScale(true);
    }

}
