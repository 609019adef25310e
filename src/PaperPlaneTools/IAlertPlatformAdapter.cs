/*
 * Declares a per-platform alert contract: register a dismiss callback, show or dismiss an alert,
 * and pass on named string events.
 */
using System;
using UnityEditor;
using UnityEngine;

namespace PaperPlaneTools
{
    public interface IAlertPlatformAdapter
    {
        void SetOnDismiss(Action action);
        void Show(Alert alert);
        void Dismiss();
        void HandleEvent(string name, string value);
    }
}
