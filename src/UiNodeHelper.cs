/*
 * Name index for a subtree such as a scroll cell, built the same way as BaseUI's. Every "gb_"
 * descendant is recorded, and the walk stops at nested UiNodeHelpers, which index their own
 * children. The init flag makes Init build the map at most once, so callers can invoke it before
 * drawing without rebuilding. Awake also calls it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiNodeHelper : MonoBehaviour
{
    private bool init = false;
    Dictionary<string, GameObject> m_Nodes = new Dictionary<string, GameObject>();

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        if (!init)
        {
            m_Nodes.Clear();
            // is_root true is needed because this object itself carries a UiNodeHelper; otherwise
            // the walk would not enter its own children.
            SetObjectRef(gameObject, true);
            init = true;
        }
    }

    void SetObjectRef(GameObject go, bool is_root = false)
    {
        if (go != null)
        {
            if (go.name.StartsWith("gb_", StringComparison.Ordinal))
            {
                // Duplicate "gb_" names within the subtree make Dictionary.Add throw.
                m_Nodes.Add(go.name, go);
            }
            if (is_root || go.GetComponent<UiNodeHelper>() == null)
            {
                int childNum = go.transform.childCount;
                Transform parent = go.transform;
                for (int i = 0; i < childNum; i++)
                {
                    SetObjectRef(parent.GetChild(i).gameObject);
                }
            }
        }
    }

    public GameObject GetNode(string name)
    {
        if (!m_Nodes.ContainsKey(name))
        {
            return null;
        }
        return m_Nodes[name];
    }

    public Text GetText(string name)
    {
        var go = GetNode(name);
        return go?.GetComponent<Text>();
    }

    public RawImage GetRawImage(string name)
    {
        var go = GetNode(name);
        return go?.GetComponent<RawImage>();
    }

    public Image GetImage(string name)
    {
        var go = GetNode(name);
        return go?.GetComponent<Image>();
    }

    public Button GetButton(string name)
    {
        var go = GetNode(name);
        return go?.GetComponent<Button>();
    }
}
