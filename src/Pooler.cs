/*
 * Reuses instances of one original GameObject by keeping the free ones, inactive, on a stack. The
 * constructor pre-creates initialSize clones under poolParent. Get pops a free clone, or makes a
 * new one when none are left, then activates and places it. Free deactivates an object and pushes
 * it back. ClearPool destroys only the free clones and drops the original.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pooler
{
    protected GameObject m_Original;
    /// <summary>
    /// This initial stack is replaced in the constructor by one sized to initialSize.
    /// </summary>
    protected Stack<GameObject> m_FreeInstances = new Stack<GameObject>();

    public Pooler(GameObject original, int initialSize, Transform poolParent)
    {
        m_Original = original;
        m_FreeInstances = new Stack<GameObject>(initialSize);
        for (int i = 0; i < initialSize; i++)
        {
            GameObject obj = GameObject.Instantiate(original) as GameObject;
            // Pre-created clones wait, inactive, under poolParent until Get moves them.
            obj.transform.parent = poolParent;
            obj.SetActive(false);
            m_FreeInstances.Push(obj);
        }
    }

    public GameObject Get(Transform goParent)
    {
        // Places the object at the local origin of goParent.
        return Get(Vector3.zero, goParent);
    }

    public GameObject Get(Vector3 pos, Transform goParent)
    {
        // An empty stack never blocks Get: it clones the original instead, so the pool grows with
        // demand.
        GameObject obj = m_FreeInstances.Count > 0 ? m_FreeInstances.Pop() : GameObject.Instantiate(m_Original) as GameObject;
        obj.SetActive(true);
        // The parent is set before localPosition, so pos is read relative to goParent.
        obj.transform.parent = goParent;
        obj.transform.localPosition = pos;
        return obj;
    }

    public void Free(GameObject obj, Transform goParent)
    {
        // Null is ignored. Nothing checks for duplicates, so freeing one object twice pushes it
        // twice, and two later Get calls would return the same instance.
        if (obj != null)
        {
            obj.transform.SetParent(goParent);
            obj.SetActive(false);
            m_FreeInstances.Push(obj);
        }
    }

    /// <summary>
    /// Objects handed out by Get and not yet freed are left alive.
    /// </summary>
    public void ClearPool()
    {
        foreach (GameObject obj in m_FreeInstances)
        {
            GameObject.Destroy(obj);
        }
        m_FreeInstances.Clear();
        m_Original = null;
    }

}
