/*
 * Shows one achievement's status in its UI row each time the row is enabled. It reads the level
 * and progress for the row's achievement type from the player data and picks an icon from the
 * sprite atlas. It also fills in a count text and the name from the first description entry.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using DG.Tweening;

public class AchievementLine_UUI : MonoBehaviour {
	public Text NameText;
	public Text CountText;
	public EAchievementType Type;
	public Image Icon;
	public SpriteAtlas Atlas;

	public void OnEnable()
	{
		// Level 0 shows the lock sprite with progress. Any other level except -1 shows sprite
		// "<Type>_<Level-1>", so level 2 loads "<Type>_1". Level -1 takes the last sprite index,
		// Data.Length - 1, and shows "COMPLETE" instead of a count.
		if (PlayerData.Instance.GetAchievement(this.Type).Level == 0)
		{
			this.Icon.sprite = this.Atlas.GetSprite("LOCK");
			this.CountText.text = PlayerData.Instance.GetData(this.Type).CurrentCount + "/" + PlayerData.Instance.GetData(this.Type).NeedCount;
		}
		else if (PlayerData.Instance.GetAchievement(this.Type).Level != -1)
		{
			this.Icon.sprite = this.Atlas.GetSprite(this.Type.ToString() + "_" + (PlayerData.Instance.GetAchievement(this.Type).Level - 1));
			this.CountText.text = PlayerData.Instance.GetData(this.Type).CurrentCount + "/" + PlayerData.Instance.GetData(this.Type).NeedCount;
		}
		else
		{
			this.Icon.sprite = this.Atlas.GetSprite(this.Type.ToString() + "_" + (PlayerData.Instance.GetAchievement(this.Type).Data.Length - 1));
			this.CountText.text = "COMPLETE";
		}
		this.NameText.text = PlayerData.Instance.GetAchievement(this.Type).GetDescription(0);
	}
}
