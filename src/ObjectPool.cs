using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public enum PoolableObjectType
    {
        NotDefined,
        Bullet,
        LaserBullet,
        TrackingBullet
    }

    public static ObjectPool instance;

    // One template per type, indexed by the type's value; NotDefined has none.
    public GameObject[] Templates;
    private readonly Dictionary<PoolableObjectType, List<GameObject>> _pooled = new Dictionary<PoolableObjectType, List<GameObject>>();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Reuses an inactive object of this type, or makes a new one from its template, then places
    /// and activates it.
    /// </summary>
    public GameObject GetObjectForType(PoolableObjectType type, Vector3 position, Quaternion rotation)
    {
        if (!_pooled.ContainsKey(type))
        {
            _pooled[type] = new List<GameObject>();
        }

        var pooledObject = _pooled[type].Find(o => o && !o.activeSelf);
        if (pooledObject == null)
        {
            pooledObject = (GameObject)Instantiate(Templates[(int)type], position, rotation);
            _pooled[type].Add(pooledObject);
        }

        pooledObject.transform.position = position;
        pooledObject.transform.rotation = rotation;
        pooledObject.SetActive(true);
        return pooledObject;
    }
}
