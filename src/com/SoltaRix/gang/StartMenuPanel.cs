/*
 * Start menu panel whose single start button calls GameManager.StartGame. Unlike the other panels,
 * it wires the button through Button.onClick, adding the listener in OnInit and removing it in
 * OnLeave. Each show clears stars through GameManager and shows the banner ad when a CallAdmob
 * instance exists, and hiding the panel hides the banner.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace com.SoltaRix.gang
{
    /// <summary>
    /// 开始菜单界面面板
    /// </summary>
    public class StartMenuPanel : com.SoltaRix.game.UIWidgetBase
    {
        [SerializeField]
        private Button m_Btn_Start;

        private GameManager m_GameManager;

        protected internal override void OnInit()
        {
            base.OnInit();
            m_Btn_Start.onClick.AddListener(OnClickStart);
        }

        protected internal override void OnShow()
        {
            base.OnShow();

            if (m_GameManager == null)
            {
                m_GameManager = GameManager.Instance;
            }

            // Stars are cleared on every show, so each return to this menu goes through
            // GameManager.ClearStars.
            m_GameManager.ClearStars();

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
            m_Btn_Start.onClick.RemoveListener(OnClickStart);
            base.OnLeave();
        }

        private void OnClickStart()
        {
            if (m_GameManager == null)
            {
                m_GameManager = GameManager.Instance;
            }

            m_GameManager.StartGame();
        }
    }
}
