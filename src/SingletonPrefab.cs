using System;
using UnityEngine;

/// <summary>
/// One live copy of the prefab named by T's PrefabAttribute, placed under the main canvas at the
/// attribute's sibling index; a new copy is made once the last one has been destroyed.
/// </summary>
public abstract class SingletonPrefab<T> : BaseBehaviour where T : SingletonPrefab<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                PrefabAttribute prefabAttr = (PrefabAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(PrefabAttribute));
                GameObject canvas = GameObject.FindGameObjectWithTag("MainCanvas");
                GameObject obj = (GameObject)Instantiate(Resources.Load(prefabAttr.name), canvas.transform);
                obj.transform.SetSiblingIndex(prefabAttr.siblingIndex);
                instance = obj.GetComponent<T>();
            }
            return instance;
        }
    }
}
