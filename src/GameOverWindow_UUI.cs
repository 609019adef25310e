/*
 * Shows the end-of-run summary from PlayerData: score, best score for the current level, hit count
 * and distance. It also shows one slot per achievement increase and one per nonzero hit entry.
 * Each enable destroys the slots from the previous showing, rebuilds both strips, scrolls them
 * back to the left end and hides the description panel. Arrow buttons move a strip one slot per
 * press. Escape resets the player and level before returning to the main window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverWindow_UUI : IWindow
{
	public static GameOverWindow_UUI Singleton;

    public Text ScoreText;
	public Text DistanceText;
	public Text HightScoreText;
	public Text HitsText;

	public GameObject HitsParent;
	public HitSlot_UUI HitSlotPrefab;
	public List<GameObject> CreatedHits;

	public GameObject AchievementParent;
	public AchievementSlot_UUI AchievementSlotPrefab;
	public List<GameObject> CreatedAchievements;

	public ScrollRect HitScroll;
	public ScrollRect AchievementScroll;

	public GameObject DescriptionPanel;
	public Text DescriptionText;

	public Vector3 DeltaPosition;
	public GameObject EveryplayButtons;
	public GameObject NotEveryplayButtons;

    private void Awake()
    {

		Singleton = this;
        
    }

    public void OnEnable()
    {
		// The best-score lookup needs the level's name, so with no level the whole refresh is
		// skipped and the previous contents stay on screen.
		if (Level.Instance == null)
        {
			return;

        }
		WindowsManager_UUI.Instance.CurrentWindow = EWindowType.GAME_OVER;
        ScoreText.text = PlayerData.Instance.Score.ToString();
		HightScoreText.text = PlayerData.Instance.GetBestScore(Level.Instance.Name).ToString();
		HitsText.text = PlayerData.Instance.GetHitsCount().ToString();

		// Two decimals, so 12.345 shows as 12.35.
		DistanceText.text = PlayerData.Instance.Distance.ToString("f2");

		

		// Old clones are destroyed and the list replaced, so repeated showings never stack slots
		// from earlier runs.
		foreach (var item in CreatedAchievements)
		{
			Destroy(item);
		}
		CreatedAchievements = new List<GameObject>();

		if (PlayerData.Instance.IncreaseAchievement.Count > 0)
		{
			for (int i = 0; i < PlayerData.Instance.IncreaseAchievement.Count; i++)
			{
				AchievementSlotPrefab.Set(PlayerData.Instance.IncreaseAchievement[i]);
				var newCell = Object.Instantiate(AchievementSlotPrefab.gameObject, AchievementParent.transform);
				// Slots run left to right 90 units apart from x = -130, so the third slot sits at
				// -130 + 180 = 50.
				newCell.transform.localPosition = new Vector3(-130 + 90 * (CreatedAchievements.Count), 0, 0);
				newCell.SetActive(true);

				CreatedAchievements.Add(newCell);
			}
		}

		foreach (var item in CreatedHits)
		{
			Destroy(item);
		}
		CreatedHits = new List<GameObject>();
		for (int i = 0; i < PlayerData.Instance.HitData.Count; i++)
		{
			for (int j = 0; j < PlayerData.Instance.HitData[i].Data.Count; j++)
			{
				// Entries with a zero count get no slot, so a slot's position follows
				// CreatedHits.Count rather than i or j; j itself is passed to the slot.
				if (PlayerData.Instance.HitData[i].Data[j].Count != 0)
				{
					HitSlotPrefab.Set(PlayerData.Instance.HitData[i].Part, j, PlayerData.Instance.HitData[i].Data[j].Count, PlayerData.Instance.HitData[i].Data[j].Name);
					var newCell = Object.Instantiate(HitSlotPrefab.gameObject, HitsParent.transform);
					newCell.transform.localPosition = new Vector3(-130 + 90* (CreatedHits.Count), 0, 0);
					newCell.SetActive(true);

					CreatedHits.Add(newCell);
				}
			}
		}

		// Zero is the left end of a horizontal ScrollRect, so each showing starts at the first
		// slot.
		HitScroll.horizontalNormalizedPosition = 0;
		AchievementScroll.horizontalNormalizedPosition = 0;

		HideDescription();
	}

	public void RefreshPlayer()
	{
		Player.Instance.DeactivateRagdoll();
		Player.Instance.Prepare();
		Level.Instance.Refresh();
	}

	public void ShowDescription(string _name, Vector3 _position)
	{
		DescriptionText.text = _name;
		// DeltaPosition offsets the panel from the point it is given.
		DescriptionPanel.transform.position = _position + DeltaPosition;
		DescriptionPanel.SetActive(true);
	}

	public void HideDescription()
	{
		DescriptionPanel.SetActive(false);
	}

	public void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// The player and level are reset here before leaving, which the main-window path would
			// not otherwise do from this screen.
			RefreshPlayer();
            WindowsManager_UUI.Instance.ChangeWindow(EWindowType.MAIN);
		}	
	}


	public void HitsLeft()
    {
		Scroll(HitScroll, CreatedHits.Count, -1);
    }
	public void HitsRight()
	{
		Scroll(HitScroll, CreatedHits.Count, 1);
	}

	public void AchivLeft()
	{
		Scroll(AchievementScroll, CreatedAchievements.Count, -1);
	}
	public void AchivRight()
	{
		Scroll(AchievementScroll, CreatedAchievements.Count, 1);
	}

	// One slot per press, held in 0..1.
	void Scroll(ScrollRect _scroll, int _slots, int _step)
	{
		// With 4 slots at 0.5, a right press gives 0.75. With zero slots the step is infinite, so
		// Clamp01 jumps straight to an end.
		_scroll.horizontalNormalizedPosition = Mathf.Clamp01(_scroll.horizontalNormalizedPosition + _step / (float)_slots);
	}
}
