/*
 * Lists each location whose object name contains "LEVEL", built once in Start by setting the
 * template's Name to the location key before cloning it. Enabling the window resets the player's
 * ragdoll and the level when they exist, and Escape returns to the main window.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LocationWindow_UUI : IWindow
{
	public GameObject LocationParent;
	public LocationLine_UUI LocationPrefab;
	public ScrollRect ScrollPanel;

	private void Start()
	{
		foreach (var item in PlayerData.Instance.Locations)
		{
			if (item.Value.LocationObject.name.Contains("LEVEL"))
            {
				LocationPrefab.Name = item.Key;
				var newCell = Instantiate(LocationPrefab.gameObject, LocationParent.transform);
				newCell.SetActive(true);
			}
		}
		OnEnable();
	}

	public void OnEnable()
	{
		// The null checks let the window be enabled before a player or level exists.
		if (Player.Instance != null)
		{
			Player.Instance.DeactivateRagdoll();
		}
		if (Level.Instance != null)
		{
			Level.Instance.Refresh();
		}
		WindowsManager_UUI.Instance.CurrentWindow = EWindowType.LOCATIONS;
	}

	public void Update()
    {
		if(Input.GetKeyDown(KeyCode.Escape))
        {
            WindowsManager_UUI.Instance.ChangeWindow(EWindowType.MAIN);
		}
    }
}
