/*
 * Reveals a Text component's content one character at a time. Awake takes the text already on the
 * component as the string to type and clears the display. After Play, each frame adds elapsed
 * time, and once it passes m_CharTypeDelta the shown prefix grows by one character, with a typing
 * sound when the visible text changes. Reaching the end, or calling Stop, shows the full string
 * and resets the position.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IcePuzzle
{
    ///文字打字效果
    public class UITextTypeWritterEffect : MonoBehaviour
    {
        string m_Words;
        bool m_IsActive = false;
        float m_PassedTime = 0f;
        Text m_TextComponent = null;
        int m_CurWritePos = 0;
        [Header("数字越小，打字速度越快")]
        public float m_CharTypeDelta = 0.04f;
        public void Play()
        {
            m_IsActive = true;
        }

        public void Play(string type_words)
        {
            m_Words = type_words;
            m_IsActive = true;
        }

        ///直接完成
        public void Stop()
        {
            OnFinish();
        }

        void Awake()
        {
            InitData();
        }

        void InitData()
        {
            m_PassedTime = 0f;
            m_IsActive = false;
            m_TextComponent = GetComponent<Text>();
            m_Words = m_TextComponent.text;
            m_TextComponent.text = "";
        }


        void Update()
        {
            OnStartWriter();
        }

        void OnStartWriter()
        {
            if (m_IsActive)
            {
                m_PassedTime += Time.deltaTime;
                if (m_PassedTime > m_CharTypeDelta)
                {
                    m_PassedTime = 0f;
                    // The position grows before the substring is taken, so "abc" shows "a", then
                    // "ab", and finishes with "abc" at position 3; an empty string finishes on the
                    // first tick.
                    m_CurWritePos++;

                    if (m_CurWritePos >= m_Words.Length)
                    {
                        OnFinish();
                    }
                    else
                    {
                        var curText = m_Words.Substring(0, m_CurWritePos);
                        if (!curText.Equals(m_TextComponent.text))
                        {
                            m_TextComponent.text = curText;
                            AudioMgr.GetInstance().SoundPlay("ice_audio_click_effect_write_typer", 0.35f);
                        }
                    } 
                }
            }

        }

        void OnFinish()
        {
            m_IsActive = false;
            m_PassedTime = 0f;
            m_CurWritePos = 0;
            m_TextComponent.text = m_Words;
        }

    }
}
