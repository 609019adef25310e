using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.U2D;

/// <summary>
/// Represents graphis information about current ragdoll part. 
/// </summary>
public class HitSlot_UUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Reference to UI image component.
    /// </summary>
    public Image Icon;

    /// <summary>
    /// Reference to UI text component.
    /// </summary>
    public Text  Count;

    /// <summary>
    /// Description for internal use.
    /// </summary>
    public string Name;

    /// <summary>
    /// Reference to panel with description text.
    /// </summary>
    public GameObject Panel;

    //  Inspector
    public SpriteAtlas Atlas;

    /// <summary>
    /// Inner flag.
    /// </summary>
    private bool _toggleIsActive;

    /// <summary>
    /// Set new values to component.
    /// </summary>
    /// <param name="_part">Part name for internal use.</param>
    /// <param name="_weight">Weight used to pick the part image.</param>
    /// <param name="_count">Number of damages at this part.</param>
    /// <param name="_name">Description text.</param>
    public void Set(ERagdollPart _part, int _weight, int _count, string _name)
    {
        // Sprites are looked up as "<part>_<weight>", so a part Head with weight 2 needs a sprite
        // named "Head_2" in the atlas.
        Icon.sprite = Atlas.GetSprite(_part.ToString() + "_" + _weight);
        Count.text = _count.ToString();
        Name = _name;
    }

    /// <summary>
    /// Invoke description panel.
    /// </summary>
    public void ShowDescription()
    {
        _toggleIsActive = true;

        // Anchors the shared pop-up at this slot's world position, so only the most recently
        // pressed slot shows.
        GameOverWindow_UUI.Singleton.ShowDescription(Name, transform.position);
    }

    /// <summary>
    /// Hide description panel.
    /// </summary>
    public void HideDescription()
    {
        _toggleIsActive = false;

        GameOverWindow_UUI.Singleton.HideDescription();
    }

    //
    // Events Method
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
    /// Pointer up reaches this object only because it also handles pointer down; the description
    /// stays visible only while pressed.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        HideDescription();
    }
}
