/*
 * Calls ChangeScale(false) on the player's spine part when it enters this trigger; other parts are
 * ignored.
 */
using UnityEngine;

/// <summary>
/// Увеличивающий объект.
/// </summary>
public class Increaser : MonoBehaviour
{
    public void OnTriggerEnter(Collider _col)
    {
        if (!_col.CompareTag("Player")) return;

        RagdollHelper helper = _col.GetComponent<RagdollHelper>();
        if (helper == null) return;

        if (helper.Part != ERagdollPart.SPINE) return;
        helper.ChangeScale(false);


    }
}
