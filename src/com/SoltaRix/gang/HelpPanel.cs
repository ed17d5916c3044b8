/*
 * Panel with continue, home, sound and mode controls. OnInit attaches the same pointer-click
 * handler to all four controls and OnLeave detaches them, and each click forwards the clicked
 * object's name to InvokeButton. OnShow caches GameManager, syncs both toggles from PlayerPrefs
 * and shows the banner ad, which OnHide hides again. The sound and mode handlers write their
 * toggle state back to PlayerPrefs and push it to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.SoltaRix.gang
{
    /// <summary>
    /// 游戏暂停面板
    /// </summary>
    public class HelpPanel : com.SoltaRix.game.UIWidgetBase
    {
        [SerializeField]
        private Button m_Btn_Continue;
        [SerializeField]
        private Button m_Btn_Home;
        [SerializeField]
        private Toggle m_Tog_Sound;
        [SerializeField]
        private Toggle m_Tog_Mode;

        private GameManager m_GameManager;


        protected internal override void OnInit()
        {
            base.OnInit();
            EventTriggerListener.GetListener(m_Btn_Continue.gameObject).onPointerClick += OnClickButton;
            EventTriggerListener.GetListener(m_Btn_Home.gameObject).onPointerClick += OnClickButton;
            EventTriggerListener.GetListener(m_Tog_Sound.gameObject).onPointerClick += OnClickButton;
            EventTriggerListener.GetListener(m_Tog_Mode.gameObject).onPointerClick += OnClickButton;
        }

        protected internal override void OnShow()
        {
            base.OnShow();
            if (m_GameManager == null)
            {
                m_GameManager = GameManager.Instance;
            }

            // Missing keys default to 1, so sound starts on and the mode toggle starts off; a
            // stored 2 is the only click-mode value that turns the toggle on.
            m_Tog_Sound.isOn = PlayerPrefs.GetInt(Constant.PlayMusic, 1) == 1;
            m_Tog_Mode.isOn = PlayerPrefs.GetInt(Constant.ClickMode, 1) == 2;

            if (CallAdmob.Instance != null)
            {
                CallAdmob.Instance.ShowBannerAd();
            }
        }

        protected internal override void OnHide()
        {
            base.OnHide();
            if (CallAdmob.Instance != null)
            {
                CallAdmob.Instance.HideBannerAd();
            }
        }

        protected internal override void OnLeave()
        {
            EventTriggerListener.GetListener(m_Btn_Continue.gameObject).onPointerClick -= OnClickButton;
            EventTriggerListener.GetListener(m_Btn_Home.gameObject).onPointerClick -= OnClickButton;
            EventTriggerListener.GetListener(m_Tog_Sound.gameObject).onPointerClick -= OnClickButton;
            EventTriggerListener.GetListener(m_Tog_Mode.gameObject).onPointerClick -= OnClickButton;

            base.OnLeave();
        }

        protected internal override void OnClickButton(GameObject btn, UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnClickButton(btn, eventData);
            InvokeButton(btn.name);
        }

        /// <summary>
        /// Sets Time.timeScale back to 1 so game time advances normally again once the panel is
        /// hidden.
        /// </summary>
        public void OnClickContinue()
        {
            this.HideUI();
            Time.timeScale = 1f;
        }

        public void OnClickHome()
        {
            // Uses the GameManager cached in OnShow, so this handler and the sound handler assume
            // the panel has been shown first.
            m_GameManager.OpenMessagePanel();
        }

        public void OnClickSound()
        {
            PlayerPrefs.SetInt(Constant.PlayMusic, m_Tog_Sound.isOn ? 1 : 0);
            m_GameManager.PlayMusic(m_Tog_Sound.isOn);
        }

        public void OnClickMode()
        {
            // Stored as 2 for TwoClick and 1 for OneClick, the same encoding OnShow reads back.
            PlayerPrefs.SetInt(Constant.ClickMode, m_Tog_Mode.isOn ? 2 : 1);
            if (m_Tog_Mode.isOn)
            {
                GameManager.ClickMode = EClickMode.TwoClick;
            }
            else
            {
                GameManager.ClickMode = EClickMode.OneClick;
            }
        }
    }
}
