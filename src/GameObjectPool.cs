using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inactive copies of a prefab, handed out active and taken back inactive; a new copy is made
/// when all are out.
/// </summary>
public class GameObjectPool
{
    private GameObject mPrefab;
    private Stack<GameObject> mFreeObjects = new Stack<GameObject>();

    public GameObjectPool(GameObject prefab, int count)
    {
        mPrefab = prefab;
        for (int i = 0; i < count; i++)
        {
            Recycle(GameObject.Instantiate(prefab));
        }
    }

    public GameObject GetObject()
    {
        GameObject obj = mFreeObjects.Count > 0 ? mFreeObjects.Pop() : GameObject.Instantiate(mPrefab);
        obj.SetActive(true);
        return obj;
    }

    public void Recycle(GameObject obj)
    {
        obj.SetActive(false);
        mFreeObjects.Push(obj);
    }
}
