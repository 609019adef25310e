/*
 * Outside play, and not on the game-over window, pins the player every frame to this object's
 * position and facing. With IsNew, the player takes this object's yaw, and its pitch is offset by
 * Player's DeltaAngle.y.
 */
using UnityEngine;

public class RotatingPlayer : MonoBehaviour 
{

    public bool IsNew;

    private void Update()
    {
        if (PlayerData.IsPlaying || WindowsManager_UUI.Instance.CurrentWindow == EWindowType.GAME_OVER) return;
        Player.CachedTransform.position = transform.position;
        Player.CachedTransform.forward = transform.forward;
        if (IsNew)
        {
            Player.CachedTransform.localEulerAngles = new Vector3(Player.CachedTransform.localEulerAngles.x + Player.Instance.DeltaAngle.y, transform.eulerAngles.y, Player.CachedTransform.localEulerAngles.z);
        }
    }
}
