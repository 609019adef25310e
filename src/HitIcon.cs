/*
 * After a half-second pause, fades its image by lowering alpha by 0.1 every 0.05 seconds, about
 * half a second from full alpha, then asks GUIIconsManager to remove and destroy it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HitIcon : MonoBehaviour
{

    [HideInInspector]public Image Icon;
    public Text Count;

    public IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            Color ic = Icon.color;
            ic = new Color(ic.r, ic.g, ic.b, ic.a - 0.1f);

            if (ic.a <= 0)
            {
                GUIIconsManager.Instance.RemoveIcon(gameObject);
                break;
            }

            Icon.color = ic;

            yield return new WaitForSeconds(0.05f);
        }
    }

}
