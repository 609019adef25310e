/*
 * Declares three notification permission states, numbered zero to two in order.
 */
using UnityEngine;

public enum OSNotificationPermission {
	NotDetermined, Denied, Authorized
}
