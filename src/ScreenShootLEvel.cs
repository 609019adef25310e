using UnityEngine;
using System;

public class ScreenShootLEvel : MonoBehaviour {

    public UnityEngine.Object[] Levels;
    public GameObject ActiveLevel;

    public int ActiveNumber = -1;
	// Use this for initialization
	public void Start () {
        // Loads every prefab under a Resources folder named "Locations"; the arrow key steps
        // through them in the order returned.
        Levels = Resources.LoadAll("Locations", typeof(GameObject));

    }

    // Update is called once per frame
    public void Update () {
	
        if(Input.GetKeyDown(KeyCode.RightArrow))
        {
            // Starts from -1, so the first press shows the level at index 0; after the last one it
            // starts over.
            ActiveNumber = (ActiveNumber + 1) % Levels.Length;
            if(ActiveLevel != null)
                Destroy(ActiveLevel);
            ActiveLevel = Instantiate(Levels[ActiveNumber]) as GameObject;
        }

        if (Input.GetKeyDown(KeyCode.S) && ActiveLevel != null)
        {
            // Instantiate appends "(Clone)", so it is stripped to name the file after the prefab.
            ScreenCapture.CaptureScreenshot("Assets/Screenshoots/" + ActiveLevel.name.Replace("(Clone)",String.Empty) + ".png");
        }
	}
}
