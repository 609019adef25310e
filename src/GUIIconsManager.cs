/*
 * Shows hit icons and a fading message. AddIcon builds a sprite name from the part and weight,
 * puts the new icon first in UsedIcons and lays the list out diagonally, each later entry smaller;
 * each HitIcon later fades and calls RemoveIcon. AddMessage sets the text, and Update fades its
 * alpha from 1 to 0 over one second. RestoreIcons destroys the listed icons and hides the message.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class GUIIconsManager : MonoBehaviourSingleton<GUIIconsManager>
{

    public GameObject IconsRoot;
    public HitIcon IconsPrefab;

    public List<GameObject> UsedIcons;


    public float IconHeight;
    public float IconWidth;
    public float HeightDicrease;


    public Text MessageText;
    private Color _msgColor;
    public float DeltaTime;

    public SpriteAtlas Atlas;

    public void Start()
    {
        _msgColor = MessageText.color;
        RestoreIcons();
    }

    public void RestoreIcons()
    {
        foreach (var item in UsedIcons)
        {
            if (item != null)
            {
                Destroy(item);
            }
        }

        UsedIcons = new List<GameObject>();

        MessageText.color = new Color(_msgColor.r, _msgColor.g, _msgColor.b, 0);
    }

    public void AddIcon(ERagdollPart _part, int _weight)
    {
        if (!PlayerData.IsPlaying) return;

        // The sprite is set on the prefab before Instantiate, so the new copy carries it.
        IconsPrefab.Icon.sprite = Atlas.GetSprite(_part + "_" + _weight);

        GameObject item = Instantiate(IconsPrefab.gameObject, IconsRoot.transform);

        item.SetActive(true);
        UsedIcons.Insert(0, item);

        if (UsedIcons.Count > 10)
        {
            UsedIcons.RemoveRange(10, UsedIcons.Count - 10);
        }

        for (int i = 0; i < UsedIcons.Count; i++)
        {
            // For index i = 2 with HeightDicrease 0.1, the offset factor is 2 × (1 − 0.2) = 1.6,
            // and the scale is 0.9.
            UsedIcons[i].transform.localPosition = new Vector3(
                IconWidth * i * (1 - i * HeightDicrease),
                -IconHeight * i * (1 - i * HeightDicrease)
                , 0);

            UsedIcons[i].transform.localScale = new Vector3(1 - i * 0.05f, 1 - i * 0.05f, 1 - i * 0.05f);
        }
    }

    public void RemoveIcon(GameObject _icon)
    {
        UsedIcons.Remove(_icon);
        Destroy(_icon);
    }

    public void AddMessage(string _message)
    {
        if (!PlayerData.IsPlaying) return;

        MessageText.text = _message;

        DeltaTime = 1;
    }

    public void Update()
    {
        if (DeltaTime > 0)
        {
            DeltaTime -= Time.deltaTime;
            if (DeltaTime <= 0)
            {
                DeltaTime = 0;
            }
            MessageText.color = new Color(_msgColor.r, _msgColor.g, _msgColor.b, DeltaTime);
        }
    }
}
