using UnityEngine;

/// <summary>
/// Пушер.
/// </summary>
public class Pusher : MonoBehaviour
{

    /// <summary>
    /// Тип взамедействия - вперед или в месте с пользователем.
    /// </summary>
    public EPusher Type;

    /// <summary>
    /// Толкает при столкновении.
    /// </summary>
    /// <param name="_col">Коллизия.</param>
    public void OnCollisionEnter(Collision _col)
    {
        CheckObject(_col.gameObject);
    }


    public void CheckObject(GameObject _object)
    {
        if (!PlayerData.IsPlaying) return;

        // Affects the player and objects tagged Connecter; both need a Rigidbody.
        if (_object.CompareTag("Player") || _object.CompareTag("Connecter"))
        {
            // The impulse goes along this object's forward, whether it came from a collision or a
            // trigger entry.
            _object.GetComponent<Rigidbody>().AddForce(transform.forward
                * Level.Instance.PushPower, ForceMode.Impulse);
        }
    }

    /// <summary>
    /// Толкает в тригере.
    /// </summary>
    /// <param name="_col">Коллизия.</param>
    public void OnTriggerEnter(Collider _col)
    {
        CheckObject(_col.gameObject);
    }
}
