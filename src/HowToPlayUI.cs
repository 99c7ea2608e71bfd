/*
 * Help screen that draws nothing of its own. Its back handler asks the UI manager to close it.
 */
using IcePuzzle;
using UnityEngine;
using UnityEngine.UI;

public class HowToPlayUI : BaseUI
{
    public void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {

    }

    public void ClickBack()
    {
        UIMgr.GetInstance().Close(this);
    }

    public override void FreshUI()
    {
        base.FreshUI();
    }
}
