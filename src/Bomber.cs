/*
 * When the player hits it during play, it pushes the player with an impulse of the level's
 * DinamityPower along the reversed first contact normal, then disables itself until Restore.
 */
using UnityEngine;

/// <summary>
/// Бомбер, который откидывает игрока.
/// </summary>
public class Bomber : MonoBehaviour
{


    public void Restore()
    {
        gameObject.SetActive(true);
    }


    public void OnCollisionEnter(Collision _col)
    {
        if (!PlayerData.IsPlaying) return;
        if (!_col.gameObject.CompareTag("Player")) return;

        _col.gameObject.GetComponent<Rigidbody>().AddForce(
            -_col.contacts[0].normal * Level.Instance.DinamityPower, ForceMode.Impulse);

        gameObject.SetActive(false);
    }

}
