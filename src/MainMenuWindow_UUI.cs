/*
 * A main menu window that marks itself current when enabled, waits until a level exists, then
 * resets the camera, the player ragdoll and the level, and quits on a second Escape press.
 */
using UnityEngine;
using System.Collections;

public class MainMenuWindow_UUI : IWindow
{
    public bool IsCanQuit;

    public void OnEnable()
    {
        StartCoroutine("Refresh");
        WindowsManager_UUI.Instance.CurrentWindow = EWindowType.MAIN;
    }

    public IEnumerator Refresh()
    {
        // Polls once per frame until Level.Instance is non-null, because Level.Instance.Refresh
        // below needs it.
        do { yield return null; } while (!Level.Instance);

        CameraController.Instance.SetCameraWithParameters(0, false);

        Player.Instance.DeactivateRagdoll();
        Level.Instance.Refresh();

        if (WindowsManager_UUI.Instance.ScreenSprite != null)
        {
            WindowsManager_UUI.Instance.ScreenSprite.color = new Color(1, 1, 1, 0);
        }
    }

    public void Update()
    {
        // The first Escape only sets IsCanQuit, and nothing here clears it, so any later Escape
        // quits.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!IsCanQuit)
            {
                IsCanQuit = true;
            }
            else
            {
                Application.Quit();
            }
        }
    }

}
