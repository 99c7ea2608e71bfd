/*
 * Base screen component that, on Awake, walks its own hierarchy and records every GameObject whose
 * name starts with "gb_" in a name-to-object map. Subclasses then fetch widgets by name through
 * GetNode and the typed getters. The walk does not go below a descendant that carries a
 * UiNodeHelper, because that helper indexes its own subtree. Visible shows or hides the screen,
 * and once the object has been disabled at least once it also calls the virtual FreshUI, so
 * subclasses redraw on each later call.
 */
using IcePuzzle;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BaseUI : MonoBehaviour
{
    private UiNames m_UiName;
    private UiType m_UiType;
    /// <summary>
    /// Keyed by GameObject name. Two "gb_" objects with the same name make Dictionary.Add throw
    /// during Awake.
    /// </summary>
    private Dictionary<string, GameObject> m_Nodes = new Dictionary<string, GameObject>();
    private List<StageData> m_StageDatas;
    /// <summary>
    /// Set by OnDisable and not cleared in this class, so after the first disable every Visible
    /// call runs FreshUI.
    /// </summary>
    private bool m_HasDisabled = false;

    public UiNames UiName
    {
        get
        {
            return m_UiName;
        }

        set
        {
            m_UiName = value;
        }
    }

    public UiType UiType
    {
        get
        {
            return m_UiType;
        }

        set
        {
            m_UiType = value;
        }
    }

    public List<StageData> StageDatas
    {
        get
        {
            return m_StageDatas;
        }

        set
        {
            m_StageDatas = value;
        }
    }

    // Use this for initialization
    public void Awake()
    {
        // is_root true makes the walk enter this object's children even if the root itself has a
        // UiNodeHelper.
        SetObjectRef(this.gameObject,true);
    }

    private void SetObjectRef(GameObject gb, bool is_root = false)
    {
        if (gb != null)
        {
            if (gb.name.StartsWith("gb_", StringComparison.Ordinal))
            {
                m_Nodes.Add(gb.name, gb);
            }

            // A descendant with its own UiNodeHelper is still recorded when its name starts with
            // "gb_", but its children are left to that helper.
            if (is_root || gb.GetComponent<UiNodeHelper>() == null)
            {
                int childNum = gb.transform.childCount;
                Transform parent = gb.transform;
                for (var i = 0; i < childNum; i++)
                {
                    SetObjectRef(parent.GetChild(i).gameObject);
                }
            }
        }
    }

    public virtual void FreshUI()
    {

    }

    private void OnDisable()
    {
        m_HasDisabled = true;
    }

    /// <summary>
    /// With a CanvasGroup the object stays active and is only faded, made non-interactive and let
    /// pointer input through. Without one it is deactivated.
    /// </summary>
    public void Visible(bool state)
    {
        var cg = this.gameObject.GetComponent<CanvasGroup>();
        if (cg != null)
        {
            cg.alpha = state ? 1 : 0;
            cg.interactable = state;
            cg.blocksRaycasts = state;
        }
        else
        {
            this.gameObject.SetActive(state);
        }
        // Runs on hide as well as on show. Before the first OnDisable it is skipped.
        if (m_HasDisabled)
        {
            FreshUI();
        }
    }

    public void Destroy()
    {
        UnityEngine.Object.DestroyImmediate(this.gameObject);
    }

    public void CloseBtnClick()
    {
        GameLog.Log("Plz Set CloseBtnClick");
    }

    public void BackBtnClick()
    {
        UIMgr.GetInstance().GoBack();
    }

    public GameObject GetNode(string name)
    {
        // Gives null for names not recorded during Awake. The typed getters below also give null
        // when the node lacks the requested component.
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

    public void PlaySound()
    {
        AudioMgr.GetInstance().SoundPlay("ice_audio_click_effect", 1f);
    }
}
