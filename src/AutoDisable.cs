/*
 * Deactivates its GameObject once WaitTime seconds pass after each enable, since every enable
 * restarts the countdown.
 */
using UnityEngine;

public class AutoDisable : MonoBehaviour {

    public float DeltaTime = 0.0f;
    public float WaitTime = 0.1f;

    private void OnEnable()
    {
        DeltaTime = WaitTime;
    }

    // Update is called once per frame
    public void Update () {
        // A WaitTime of zero or less never starts the countdown, so the object stays active.
        if (DeltaTime > 0.0f)
        {
            DeltaTime -= Time.deltaTime;
            if (DeltaTime <= 0.0f)
                gameObject.SetActive(false);
        }
    }
}
