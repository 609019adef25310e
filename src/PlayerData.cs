/*
 * Holds per-run scoring and saved progress. Hit matches a ragdoll part and an impact strength to a
 * band in HitData, which raises the multiplier, the hit score and achievement counters.
 * UpdateDistance adds distance score scaled by the same multiplier. Load, called from Awake, reads
 * the current location, per-location best scores and achievement progress from PlayerPrefs and
 * builds the location object. Save writes the same keys back and runs on application quit, and
 * RefreshHitData resets the per-run counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum EPusher
{
    NONE,
    ZERKAL,
    BACK,
}

public class PlayerData : MonoBehaviourSingleton<PlayerData>
{
    /// <summary>
    /// When set, Load wipes all PlayerPrefs before reading, so every saved value falls back to its
    /// default.
    /// </summary>
    public bool DeleteSave;
    /// <summary>
    /// Set at the end of Load; once it is true, later Load calls skip rebuilding Locations and the
    /// location object.
    /// </summary>
    public bool IsInitialized;

    [Serializable]
    public class PartData
    {
        public Vector2 NeedMagnitude;
        public float Multiplier;
        public float Score;
        public string HitText;
        public int Count;
        public string Name;
        public EAchievementType Achievement = EAchievementType.NONE;
    }

    [Serializable]
    public class HitScoreData
    {
        public ERagdollPart Part;
        public List<PartData> Data;
        /// <summary>
        /// The getter sums counts over all bands, while the setter writes the same value into every
        /// band, so setting 3 on two bands reads back as 6; RefreshHitData uses it with zero.
        /// </summary>
        public int Hits
        {
            get
            {
                int total = 0;
                for (int i = 0; i < Data.Count; i++)
                    total += Data[i].Count;

                return total;
            }
            set
            {
                for (int i = 0; i < Data.Count; i++)
                    Data[i].Count = value;
            }
        }
    }

    [Serializable]
    public class AchievData
    {
        public int NeedCount;
        public int CurrentCount;
    }

    [Serializable]
    public class AchievementData
    {
        public EAchievementType Type;
        public int Level;
        public string Description;
        public AchievData[] Data;
        /// <summary>
        /// Adds one to the current tier and returns true only when that reaches NeedCount, moving
        /// on to the next tier. For example, with two tiers, Level 1 and a count of 4 of 5, a call
        /// makes it 5 and sets Level to 2; 2 equals Data.Length, so Level becomes -1. A completed
        /// achievement returns false without counting.
        /// </summary>
        public bool Increase()
        {
            if (Level == -1)
                return false;

            Data[Level].CurrentCount++;

            if (Data[Level].CurrentCount >= Data[Level].NeedCount)
            {
                Level += 1;

                if (Level >= Data.Length)
                    Level = -1;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Puts a tier's NeedCount in place of the &lt;i&gt; placeholder. By default it uses the
        /// tier just before Level, which is the one Increase just finished, or the last tier once
        /// all are done; passing 0 uses the current tier's own target.
        /// </summary>
        public string GetDescription(int _dicreaseLevel = 1)
        {
            string raw = string.Empty;

            if (Level != -1)
            {
                raw += Description.Replace("<i>", Data[Level - _dicreaseLevel].NeedCount.ToString());
            }
            else
            {
                raw += Description.Replace("<i>", Data[Data.Length - 1].NeedCount.ToString());
            }

            return raw;
        }
    }

    [Serializable]
    public class LocationData
    {
        public UnityEngine.Object LocationObject;
        public int BestScore;
    }

    [SerializeField]
    private string _loc;
    public string CurrentLocation
    {
        get { return _loc; }
        set { _loc = value; }
    }

    /// <summary>
    /// The events start with empty handlers, so they can be raised without null checks;
    /// OnChangeScore receives the combined Score after each hit.
    /// </summary>
    public static event System.Action<int> OnChangeScore = (int a) => { };
    public static event System.Action<string> OnChangeLocation = (string a) => { };
    public static System.Action OnLevelRefresh = () => { };

    public static bool IsPlaying = false;
    public static bool IsPauseMagnitude = false;

    /// <summary>
    /// Built by Load from the prefabs under Resources/Locations, keyed by prefab name.
    /// </summary>
    public Dictionary<string, LocationData> Locations;
    /// <summary>
    /// The instantiated Level: GenerateLocation reuses it when the name matches, otherwise it
    /// destroys and replaces it.
    /// </summary>
    public Level GeneratedLocation;
    public Material UsingMaterialForLocations;
    public Material UsingMaterialForTNT;

    /// <summary>
    /// Raw distance travelled; _distanceScore is the same distance weighted by the multiplier in
    /// effect at each step.
    /// </summary>
    private float _distance;
    [SerializeField]
    private float _distanceScore;
    [SerializeField]
    private float _hitScore;

    /// <summary>
    /// Hit score plus distance score, truncated to an int; for example, 120 plus 35.8 gives 155.
    /// </summary>
    public int Score
    {
        get
        {
            return (int)(_hitScore + _distanceScore);
        }
    }

    public float Distance { get { return _distance; } }

    /// <summary>
    /// RefreshHitData sets it to 1, and each matched hit adds its band's Multiplier, which then
    /// scales that hit and all later distance.
    /// </summary>
    public float Multiplier;
    [HideInInspector]
    public Vector3 LastPosition;

    /// <summary>
    /// Indexed by EAchievementType value, so the array order must match the enum, starting with
    /// DAMAGE_LEG at 0.
    /// </summary>
    public AchievementData[] Achievements;

    /// <summary>
    /// Scans the part's bands in order and applies only the first band whose range contains the
    /// magnitude. Returns false when no band matches or the part has no entry.
    /// </summary>
    public bool Hit(ERagdollPart _part, float _magnitude)
    {
        if (((int)_part) >= HitData.Count)
        {
            return false;
        }

        for (int i = 0; i < HitData[(int)_part].Data.Count; i++)
        {
            float need1 = HitData[(int)_part].Data[i].NeedMagnitude.x;
            // The last band's upper limit is placed above the magnitude, so any impact above its
            // lower limit matches; for example, a magnitude of 50 makes the limit 150.
            float need2 = i == HitData[(int)_part].Data.Count - 1 ? _magnitude + 100 : HitData[(int)_part].Data[i].NeedMagnitude.y;

            // Both limits are strict, so if one band's y equals the next band's x, a magnitude
            // exactly at that value matches neither band.
            if (_magnitude > need1 && _magnitude < need2)
            {
                HitData[(int)_part].Data[i].Count += 1;
                // The multiplier grows before the score is computed, so this hit is already scaled
                // by its own bonus. With Multiplier 1, a band Multiplier of 0.5 and a Score of 10,
                // the hit adds (int)(10*1.5), which is 15.
                Multiplier += HitData[(int)_part].Data[i].Multiplier;
                _hitScore += ((int)(HitData[(int)_part].Data[i].Score * Multiplier));
                OnChangeScore(Score);
                AddAchievementHit(HitData[(int)_part].Data[i].Achievement);
                // Every matched hit also counts toward GET_HITS_BY_FLY, as well as the band's own
                // achievement.
                PlayerData.Instance.AddAchievementHit(EAchievementType.GET_HITS_BY_FLY);
                GUIIconsManager.Instance.AddIcon(_part, i);
                GUIIconsManager.Instance.AddMessage(HitData[(int)_part].Data[i].HitText);
                // Random.Range with int arguments excludes its upper bound, so the index stays
                // within RandomHitClips.
                Source.PlayOneShot(RandomHitClips[UnityEngine.Random.Range(0, RandomHitClips.Length)]);
                return true;
            }
        }

        return false;
    }

    public GameObject BloodEffect;
    public GameObject LargeBloodEffect;

    [HideInInspector]
    public UnityEngine.Font TextFont;

    /// <summary>
    /// Loading in Awake makes saved progress and the location object available before any Start
    /// method runs.
    /// </summary>
    public void Awake()
    {
        TextFont = Resources.Load<Font>("Font/Font");
        Load();
    }

    public int GetBestScore(string _location)
    {
        if (!Locations.ContainsKey(_location))
            return 0;

        return Locations[_location].BestScore;
    }

    /// <summary>
    /// Keeps the higher of the stored best and the current Score; the location must already be a
    /// key in Locations.
    /// </summary>
    public void SetBestScore(string _location)
    {
        if (Locations[_location].BestScore < Score)
        {
            Locations[_location].BestScore = Score;
        }
    }

    public void Load()
    {
        Debug.Log("Загрузка данных");

        if (DeleteSave)
        {
            PlayerPrefs.DeleteAll();
        }

        CurrentLocation = PlayerPrefs.GetString("CurrentLocation", string.Empty);

        if (!IsInitialized)
        {
            var _arr = Resources.LoadAll("Locations", typeof(GameObject));
            Locations = new Dictionary<string, LocationData>();

            for (int i = 0; i < _arr.Length; i++)
            {
                // An empty saved location becomes LEVEL_01, provided at least one location prefab
                // was found.
                if (i == 0 && string.IsNullOrEmpty(CurrentLocation))
                {
                    CurrentLocation = "LEVEL_01";
                }

                LocationData data = new LocationData();
                data.LocationObject = _arr[i];
                // Each prefab's best score is stored under LocationScore_ plus its name and
                // defaults to 0.
                data.BestScore = PlayerPrefs.GetInt("LocationScore_" + _arr[i].name, 0);
                // Dictionary.Add throws on a duplicate key, so two prefabs with the same name stop
                // the load here.
                Locations.Add(_arr[i].name, data);
            }

            GenerateLocation(CurrentLocation);
        }

        for (int i = 0; i < Achievements.Length; i++)
        {
            // Progress is keyed by array index, and a saved -1 marks a finished achievement whose
            // count is not restored. Only the current tier's count is saved, so the other tiers
            // keep their inspector values.
            Achievements[i].Level = PlayerPrefs.GetInt("Achievement_" + i + "_Level", 0);

            if (Achievements[i].Level != -1)
            {
                Achievements[i].Data[Achievements[i].Level].CurrentCount = PlayerPrefs.GetInt("Achievement_" + i + "_Count", 0);
            }
        }

        IsInitialized = true;
    }

    /// <summary>
    /// Sets the current location. If the existing Level has the same name it is only refreshed;
    /// otherwise it is destroyed and Resources/Locations/&lt;name&gt; is instantiated.
    /// OnChangeLocation fires only when a new instance is made.
    /// </summary>
    public void GenerateLocation(string _location)
    {
        CurrentLocation = _location;

        if (GeneratedLocation != null)
        {
            if (GeneratedLocation.Name == _location)
            {
                GeneratedLocation.Refresh();
                return;
            }
            else
            {
                Destroy(GeneratedLocation.gameObject);
            }
        }

        GeneratedLocation = ((GameObject)Instantiate(Resources.Load("Locations/" + _location, typeof(GameObject)))).GetComponent<Level>();
        GeneratedLocation.Name = _location;
        GeneratedLocation.Refresh();
        OnChangeLocation(CurrentLocation);
    }

    /// <summary>
    /// Writes the same keys that Load reads; PlayerPrefs.Save then flushes them.
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetString("CurrentLocation", CurrentLocation);

        foreach (var item in Locations)
        {
            PlayerPrefs.SetInt("LocationScore_" + item.Value.LocationObject.name, item.Value.BestScore);
        }

        for (int i = 0; i < Achievements.Length; i++)
        {
            PlayerPrefs.SetInt("Achievement_" + i + "_Level", Achievements[i].Level);
            // The count is written only for unfinished achievements, matching Load, which skips it
            // when Level is -1.
            if (Achievements[i].Level != -1)
            {
                PlayerPrefs.SetInt("Achievement_" + i + "_Count", Achievements[i].Data[Achievements[i].Level].CurrentCount);
            }
        }

        PlayerPrefs.Save();

        Debug.Log("Сохранение данных завершено");
    }

    public void OnApplicationPause(bool state)
    {

    }

    public void OnApplicationQuit()
    {
        Save();
    }

    public List<HitScoreData> HitData;
    public UnityEngine.AudioClip[] RandomHitClips;
    public UnityEngine.AudioSource Source;

    /// <summary>
    /// Sums every band count of every part through the Hits getter.
    /// </summary>
    public int GetHitsCount()
    {
        int total = 0;
        for (int i = 0; i < HitData.Count; i++)
        {
            total += HitData[i].Hits;
        }

        return total;
    }

    /// <summary>
    /// Resets per-run state: counts, the multiplier back to 1, both scores, the distance, the
    /// distance origin and a fresh IncreaseAchievement list. Achievement progress itself is kept.
    /// </summary>
    public void RefreshHitData()
    {
        for (int i = 0; i < HitData.Count; i++)
        {
            HitData[i].Hits = 0;
        }

        Multiplier = 1;
        _hitScore = 0;
        _distance = 0;
        _distanceScore = 0;

        LastPosition = Player.CachedTransform.position;
        IncreaseAchievement = new List<EAchievementType>();
    }

    /// <summary>
    /// Magnitudes below 0.5 spawn nothing, magnitudes from 0.5 to 5 the normal effect and those
    /// above 5 the large one; for example, 3 gives BloodEffect.
    /// </summary>
    public void CreateBlood(Vector3 _position, float _magnitude)
    {
        if (_magnitude < 0.5f)
            return;

        GameObject effect = Instantiate(_magnitude > 5 ? LargeBloodEffect : BloodEffect);
        effect.transform.position = _position;
        effect.SetActive(true);
    }

    /// <summary>
    /// Moves shorter than 0.1 are ignored without advancing LastPosition, so small steps add up
    /// until they reach 0.1 from the last recorded point; for example, two 0.06 moves in a line add
    /// 0.12 on the second call.
    /// </summary>
    public void UpdateDistance(Vector3 _position)
    {
        float dist = Vector3.Distance(LastPosition, _position);

        if (dist < 0.1f)
            return;

        _distance += dist;
        _distanceScore += dist * Multiplier;
        LastPosition = _position;
    }

    /// <summary>
    /// Returns the current tier, or the last tier once the achievement is complete.
    /// </summary>
    public AchievData GetData(EAchievementType _type)
    {
        if (GetAchievement(_type).Level != -1)
        {
            return Achievements[(int)_type].Data[Achievements[(int)_type].Level];
        }
        else
        {
            //получаем данные последней ачивки
            return Achievements[(int)_type].Data[Achievements[(int)_type].Data.Length - 1];
        }
    }

    /// <summary>
    /// Clears the current tier's progress and leaves completed achievements alone.
    /// </summary>
    public void RestoreAchievement(EAchievementType _type)
    {
        if (Achievements[(int)_type].Level == -1)
            return;

        GetData(_type).CurrentCount = 0;
    }

    public AchievementData GetAchievement(EAchievementType _type)
    {
        return Achievements[(int)_type];
    }

    public List<EAchievementType> IncreaseAchievement;
    /// <summary>
    /// NONE is ignored, and each achievement that finishes a tier is listed only once in
    /// IncreaseAchievement until the next RefreshHitData.
    /// </summary>
    public void AddAchievementHit(EAchievementType _type)
    {
        if (_type == EAchievementType.NONE)
            return;

        if (GetAchievement(_type).Increase() && !IncreaseAchievement.Contains(_type))
            IncreaseAchievement.Add(_type);
    }
}

/// <summary>
/// Values from DAMAGE_LEG at 0 index Achievements; NONE is -1, and COUNT equals the number of real
/// types.
/// </summary>
public enum EAchievementType
{
    NONE = -1,
    DAMAGE_LEG,
    DAMAGE_HAND,
    DAMAGE_HEAD,
    DAMAGE_SPINE,
    DAMAGE_HIPS,
    DAMAGE_TORS,
    BRAINS_OUT,
    HEART_OUT,
    CRACKED_NUTS,
    GET_HITS_BY_FLY,
    GET_HITS_BY_ANTENA,
    GET_HITS_BY_RAT_RACE,
    GET_HITS_BY_DOWN_DEEP,
    COUNT
}

/// <summary>
/// Values from HEAD at 0 through HIP index HitData in Hit.
/// </summary>
public enum ERagdollPart
{
    NONE = -1,
    HEAD,
    HAND,
    LEG,
    TORS,
    SPINE,
    HIP,
    COUNT
}
