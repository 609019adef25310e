/*
 * Base window component that holds its window type and hides or shows itself by toggling its
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class IWindow : MonoBehaviourSingleton<IWindow>
{
    public EWindowType Type;

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    public void ShowWindow()
    {
        gameObject.SetActive(true);
    }
}
