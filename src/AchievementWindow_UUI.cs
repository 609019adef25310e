/*
 * Builds one row per player achievement the first time the window starts. Whenever it is enabled
 * it marks the achievements window as current, and Escape returns to the main window.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AchievementWindow_UUI : IWindow
{
	public GameObject AchievementParent;
	public AchievementLine_UUI AchievementPrefab;
	public ScrollRect ScrollPanel;

	private void Start()
	{
		for (int i = 0; i < PlayerData.Instance.Achievements.Length; i++)
		{
			// The template's Type is set before each Instantiate, so each clone is made from the
			// template while it holds that entry's Type.
			AchievementPrefab.Type = PlayerData.Instance.Achievements[i].Type;
			var newCell = UnityEngine.Object.Instantiate(AchievementPrefab.gameObject, AchievementParent.transform);
			// Rows stack downward 150 units apart, so entry 2 sits at y = -300.
			newCell.transform.localPosition = new Vector3(0, -150f * i, 0);
			newCell.SetActive(true);
		}
		OnEnable();
	}

	public void OnEnable()
	{
		WindowsManager_UUI.Instance.CurrentWindow = EWindowType.ACHIVEMENTS;
	}

	public void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
            WindowsManager_UUI.Instance.ChangeWindow(EWindowType.MAIN);
		}	
	}
}
