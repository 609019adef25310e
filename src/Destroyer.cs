using UnityEngine;
using System.Collections.Generic;

public class Destroyer : MonoBehaviour
{
    /// <summary>
    /// Класс содержит данные о том, что встало на пути малого уничтожителя.
    /// </summary>
    public class ColideData
    {
        /// <summary>
        /// Позиция в начале.
        /// </summary>
        public Vector3 InitPosition;
        /// <summary>
        /// Вращение в начале.
        /// </summary>
        public Vector3 InitRotation;
        /// <summary>
        /// Трансформ.
        /// </summary>
        public Transform Object;
    }

    /// <summary>
    /// Радиус взрыва.
    /// </summary>
    public float Radius = 5;

    /// <summary>
    /// Была ли использована взрывчатка.
    /// </summary>
    public bool IsUsed;

    /// <summary>
    /// Что было задето взрывом.
    /// </summary>
    public List<ColideData> Data;

    public void OnCollisionEnter(Collision _col)
    {
        if (IsUsed) return;

        if (!PlayerData.IsPlaying) return;

        if (!_col.gameObject.CompareTag("Player")) return;

        Data = new List<ColideData>();

        // Every collider within Radius, except the player and NotDestroyer, becomes dynamic and
        // falls. A Rigidbody is added where none exists.
        foreach (var col in Physics.OverlapSphere(transform.position, Radius))
        {

            if (col.CompareTag("Player")) continue;

            if (col.CompareTag("NotDestroyer")) continue;

            if (col.GetComponent<Rigidbody>() == null)
            {
                col.gameObject.AddComponent<Rigidbody>();
            }

            ColideData d = new ColideData();

            d.Object = col.transform;
            // The world pose is saved before physics moves the object, so Restore can return it.
            d.InitPosition = col.transform.position;
            d.InitRotation = col.transform.eulerAngles;

            Data.Add(d);

            Debug.Log(name);
            col.GetComponent<Rigidbody>().isKinematic = false;
            col.GetComponent<Rigidbody>().useGravity = true;

        }
        // Disables itself after one use. Data is rebuilt on each blast, so only the latest blast
        // can be undone.
        IsUsed = true;
        gameObject.SetActive(false);
    }

    public void Restore()
    {
        IsUsed = false;
        gameObject.SetActive(true);
        // Data stays null until the first blast.
        if (Data == null) return;
        for (int i = 0; i < Data.Count; i++)
        {
            Data[i].Object.transform.position = Data[i].InitPosition;
            Data[i].Object.transform.eulerAngles = Data[i].InitRotation;
            // Every restored object ends up kinematic, whatever its state was before the blast.
            Data[i].Object.GetComponent<Rigidbody>().isKinematic = true;
        }
    }

}
