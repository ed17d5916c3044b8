/*
 * Game-over screen. On show it fills in the current and best scores from DataManager, and its
 * restart button calls GameManager.Restart, which zeroes the score and returns to the start menu.
 */
using com.SoltaRix.game;
using UnityEngine;
using UnityEngine.UI;

namespace com.SoltaRix.gang
{
    public class GameOVerPanel : UIWidgetBase
    {
        [SerializeField]
        private Text m_Txt_CurrentScore;
        [SerializeField]
        private Text m_Txt_HighestScore;
        [SerializeField]
        private Button m_Btn_Restart;

        private DataManager m_DataManager;
        private GameManager m_GameManager;

        protected internal override void OnInit()
        {
            base.OnInit();
            m_Btn_Restart.onClick.AddListener(OnClickRestart);
        }

        /// <summary>
        /// 面板显示回调
        /// </summary>
        protected internal override void OnShow()
        {
            base.OnShow();

            if (m_GameManager == null)
            {
                m_GameManager = GameManager.Instance;
            }

            if (m_DataManager == null)
            {
                m_DataManager = DataManager.Instance;
            }
            // Read on every show, so the texts include the leftover bonus and any best-score save
            // made just before GameOver.
            m_Txt_CurrentScore.text = m_DataManager.CurrScore.ToString();
            m_Txt_HighestScore.text = m_DataManager.HistoryHighestScore.ToString();
        }

        protected internal override void OnLeave()
        {
            // Pairs with the AddListener in OnInit.
            m_Btn_Restart.onClick.RemoveListener(OnClickRestart);
            base.OnLeave();
        }

        /// <summary>
        /// 游戏重新开始
        /// </summary>
        private void OnClickRestart()
        {
            if (m_GameManager == null)
            {
                m_GameManager = GameManager.Instance;
            }
            m_GameManager.Restart();
        }
    }
}
