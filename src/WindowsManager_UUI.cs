/*
 * Registers the scene's windows by type, shows the main window at start, and switches windows by
 * hiding the current one before showing the requested one. It also places an arrow marker where a
 * sphere cast along a ray hits, parents it to the player and keeps the hit collider's rigidbody as
 * the target.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public enum EWindowType
{
    NONE,
    MAIN,
    IN_GAME,
    LOCATIONS,
    ACHIVEMENTS,
    GAME_OVER,
    CUSTOMIZE,
}

public class WindowsManager_UUI : MonoBehaviourSingleton<WindowsManager_UUI>
{
    public List<IWindow> Windows;
    Dictionary<EWindowType, IWindow> CachedWindows;
    public EWindowType CurrentWindow;

    public GameObject ArrowObject;
    public Rigidbody TargetRigidbody;

    public Image ScreenSprite;

    public void Start()
    {
        CachedWindows = new Dictionary<EWindowType, IWindow>();

        // Null entries are skipped and only the first window of each type is kept; every kept
        // window starts hidden.
        for (int i = 0; i < Windows.Count; i++)
        {
            if (Windows[i] == null)
                continue;

            if (!CachedWindows.ContainsKey(Windows[i].Type))
            {
                CachedWindows.Add(Windows[i].Type, Windows[i]);
                Windows[i].HideWindow();
            }
        }

        CurrentWindow = EWindowType.MAIN;
        // The dictionary indexer throws if no window of type MAIN was registered.
        CachedWindows[CurrentWindow].ShowWindow();
    }

    public void ChangeWindow(EWindowType _type)
    {
        // NONE means there is no window to hide.
        if (CurrentWindow != EWindowType.NONE)
        {
            CachedWindows[CurrentWindow].HideWindow();
        }

        CurrentWindow = _type;
        CachedWindows[CurrentWindow].ShowWindow();
    }

    public bool RefreshArrow(Ray _ray)
    {
        RaycastHit hit;

        // Casts a sphere of radius 0.2 up to 100 units; the arrow is then turned to face into the
        // hit surface.
        if (Physics.SphereCast(_ray, 0.2f, out hit, 100))
        {
            ArrowObject.transform.position = hit.point;
            ArrowObject.transform.forward = -hit.normal;
            TargetRigidbody = hit.collider.GetComponent<Rigidbody>();
            ArrowObject.transform.parent = Player.CachedTransform;
            return true;
        }

        return false;
    }

    public void StartMultiplayer()
    {
    }

    public float RSpeed;
    public float GSpeed;
    public float BSpeed;
    public float ASpeed;
}
