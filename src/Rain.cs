/*
 * While the game is playing, spawns ItemPrefab copies with physics turned on, one every
 * TimeToGenerate seconds, at random points within ±X and ±Z around this object at its height.
 * Update starts and stops the spawning by following PlayerData.IsPlaying, and the loop checks
 * IsGenerating only after each wait. Disabling the component destroys the spawned items.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Rain : MonoBehaviour
{

    public bool IsGenerating;

    public bool IsNeedRegenerate;

    public float TimeToGenerate = 1;

    public float X = 5;
    public float Z = 5;

    public int MaxCount = 10;

    public GameObject ItemPrefab;

    public List<GameObject> GeneratedItems;



    // Use this for initialization
    public void Start()
    {
        IsGenerating = false;
        GeneratedItems = new List<GameObject>();
    }

    public void OnDisable()
    {
        foreach (var item in GeneratedItems)
        {
            Destroy(item);
        }
    }

    public void StartGenerate()
    {
        IsGenerating = true;
        // The coroutine is started by its name string, so renaming Generating stops the spawning.
        StartCoroutine("Generating");
    }

    public void StopGenerate()
    {
        IsGenerating = false;
    }

    public void Update()
    {
        if (PlayerData.IsPlaying && !IsGenerating) { 
            StartGenerate();
        }

        if (!PlayerData.IsPlaying && IsGenerating) { 
            StopGenerate();
        }
    }

    private IEnumerator Generating()
    {
        do
        {
            Vector3 rndPosWithin = new Vector3(Random.Range(-1.0f, 1.0f) * X, 0, Random.Range(-1.0f, 1.0f) * Z) + transform.position;

            GameObject _go = Instantiate(ItemPrefab, rndPosWithin, Quaternion.identity);
            GeneratedItems.Add(_go);
            // When the count reaches MaxCount, the oldest item is dropped, so with MaxCount 10 at
            // most nine items remain after each spawn.
            if (GeneratedItems.Count >= MaxCount)
            {
                if (GeneratedItems[0] != null)
                {
                    Destroy(GeneratedItems[0].gameObject);
                }
                GeneratedItems.RemoveAt(0);
            }
            _go.GetComponent<Rigidbody>().isKinematic = false;
            _go.GetComponent<Rigidbody>().useGravity = true;
            yield return new WaitForSeconds(TimeToGenerate);
        }
        while (IsGenerating);


        if (IsNeedRegenerate)
        {
            // Destroyed items stay in the list, which is why the oldest entry is null-checked
            // before it is destroyed.
            foreach (var item in GeneratedItems)
            {
                Destroy(item);
            }
        }
    }

}
