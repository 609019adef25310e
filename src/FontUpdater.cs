/*
 * Applies the font stored in the player data to this object's UI Text when it starts.
 */
using UnityEngine;

public class FontUpdater : MonoBehaviour 
{
	void Start () 
	{
		this.GetComponent<UnityEngine.UI.Text>().font = PlayerData.Instance.TextFont;
	}
}
