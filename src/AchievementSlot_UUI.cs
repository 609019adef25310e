using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.U2D;

/// <summary>
/// Represents graphics information about current available achievement.
/// </summary>
public class AchievementSlot_UUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Reference to UI image component.
    /// </summary>
    public Image Icon;

    /// <summary>
    /// Description for internal use.
    /// </summary>
    public string Name;

    //  Inspector
    public SpriteAtlas Atlas;

    /// <summary>
    /// Sets graphics and data.
    /// </summary>
    /// <param name="_type">Link to achievement data.</param>
    public void Set(EAchievementType _type)
    {
        // Atlas sprites must be named "<type>_<index>". A Level of 3 picks "_2"; a Level of -1
        // picks the last index, so 4 data entries give "_3".
        if (PlayerData.Instance.GetAchievement(_type).Level != -1)
            Icon.sprite = Atlas.GetSprite(_type.ToString() + "_" + (PlayerData.Instance.GetAchievement(_type).Level - 1));
        else
            Icon.sprite = Atlas.GetSprite(_type.ToString() + "_" + (PlayerData.Instance.GetAchievement(_type).Data.Length - 1));

        // Name is the text the shared description pop-up shows for this slot.
        Name = PlayerData.Instance.GetAchievement(_type).GetDescription(1);
    }

    /// <summary>
    /// Invoke description panel.
    /// </summary>
    public void ShowDescription()
    {
        // The pop-up is placed at this slot's world position.
        GameOverWindow_UUI.Singleton.ShowDescription(Name, transform.position);
    }

    /// <summary>
    /// Hide description panel.
    /// </summary>
    public void HideDescription()
    {
        GameOverWindow_UUI.Singleton.HideDescription();
    }

    //
    // Methods
    //
    public void OnDrag(Vector2 _delta)
    {
        HideDescription();
    }

    //
    // Events
    //
    public void OnPointerDown(PointerEventData eventData)
    {
        ShowDescription();
    }

    /// <summary>
    /// The EventSystem sends pointer up only to an object that also handles pointer down, so both
    /// handlers are needed to close the pop-up on release.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        HideDescription();
    }
}
