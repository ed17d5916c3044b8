/*
 * Main in-game HUD that shows level, high score, target and current score, a score progress
 * slider, and short-lived tips animated with LeanTween. SetLevelInfo pushes a level into
 * DataManager and reads back the resulting values, while ShowScoreTip adds points to
 * DataManager.CurrScore and refreshes the slider through SetScoreInfo. The level tip, reward tip
 * and pass image slide in to x 0 and out to the negated x captured in OnInit, then snap back to
 * that stored x so they can play again. Pause and back clicks are routed by object name through
 * InvokeButton.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace com.SoltaRix.gang
{
    /// <summary>
    /// 主界面面板
    /// </summary>
    public class MainPanel : com.SoltaRix.game.UIWidgetBase
    {
        [SerializeField]
        private Transform m_Top;
        [SerializeField]
        private Text m_Txt_CurrLevel;
        [SerializeField]
        private Text m_Txt_HighestScore;
        [SerializeField]
        private Text m_Txt_TargetScore;
        [SerializeField]
        private Text m_Txt_CurrScore;
        [SerializeField]
        private Slider m_ScoreSlider;
        [SerializeField]
        private Button m_Btn_Pause;
        [SerializeField]
        private Button m_Btn_Back;

        [SerializeField]
        private Image m_ScoreTipBg;
        [SerializeField]
        private Text m_ScoreTip;
        [SerializeField]
        private Text m_ScoreTipLabel;

        [SerializeField]
        private Image m_Img_Combo;
        [SerializeField]
        public Sprite[] m_ComboSprites;

        [SerializeField]
        private GameObject m_LevelTip;
        [SerializeField]
        private Text m_Txt_MidLevel;
        [SerializeField]
        private Text m_Txt_MidTargetScore;


        [SerializeField]
        private GameObject m_RewardTip;
        [SerializeField]
        private Text m_Txt_LeaveNum;
        [SerializeField]
        private Text m_Txt_RewardNum;

        [SerializeField]
        private GameObject m_PassImage;

        private GameManager m_GameManager;
        private DataManager m_DataManager;

        /// <summary>
        /// Starting position of the level tip, captured once in OnInit; its x is the rest and reset
        /// position for all three sliding tips.
        /// </summary>
        private Vector2 m_MidLabelPosition;

        protected internal override void OnInit()
        {
            base.OnInit();

            m_MidLabelPosition = m_LevelTip.transform.position;

            EventTriggerListener.GetListener(m_Btn_Pause.gameObject).onPointerClick += OnClickButton;
            EventTriggerListener.GetListener(m_Btn_Back.gameObject).onPointerClick += OnClickButton;

            // Height at least twice the width counts as a tall screen: for example 1080x2340 gives
            // 2160 <= 2340, so the top bar is lowered by 140 units.
            if (Screen.width * 2 <= Screen.height) //比例过分狭长的屏幕（手机）
            {
                m_Top.position = new Vector2(m_Top.position.x, m_Top.position.y - 140);
            }
        }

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

            // All three score-tip parts start fully transparent, so nothing shows until
            // ShowScoreTip sets their alpha to 255.
            m_ScoreTipBg.color = new Color32(255, 255, 255, 0);
            m_ScoreTip.color = new Color32(255, 255, 255, 0);
            m_ScoreTipLabel.color = new Color32(255, 255, 255, 0);

            // Each show puts the level tip back at its captured position and lines the reward tip
            // and pass image up to that x while keeping their own y.
            m_LevelTip.transform.position = m_MidLabelPosition;
            m_RewardTip.transform.position = new Vector2(m_MidLabelPosition.x, m_RewardTip.transform.position.y);

            m_PassImage.transform.position = new Vector2(m_MidLabelPosition.x, m_PassImage.transform.position.y);
        }

        protected internal override void OnLeave()
        {
            EventTriggerListener.GetListener(m_Btn_Pause.gameObject).onPointerClick -= OnClickButton;
            EventTriggerListener.GetListener(m_Btn_Back.gameObject).onPointerClick -= OnClickButton;

            base.OnLeave();
        }

        protected internal override void OnClickButton(GameObject btn, UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnClickButton(btn, eventData);
            InvokeButton(btn.name);
        }

        public void SetScoreInfo()
        {
            if (m_DataManager == null)
            {
                m_DataManager = DataManager.Instance;
            }

            m_Txt_CurrScore.text = m_DataManager.CurrScore.ToString();
            // Clamped at 1 once the target is passed; otherwise it is the ratio, so 300 of 1000
            // gives 0.3.
            m_ScoreSlider.value = m_DataManager.CurrScore > m_DataManager.TargetScore ? 1 : (m_DataManager.CurrScore * 1.0f / m_DataManager.TargetScore);
        }

        public void SetLevelInfo(int level)
        {
            if (m_DataManager == null)
            {
                m_DataManager = DataManager.Instance;
            }

            // The level is stored first so that CurrLevel, HistoryHighestScore and TargetScore
            // read below reflect it.
            m_DataManager.SetCurrLevel(level);

            m_Txt_CurrLevel.text = m_DataManager.CurrLevel.ToString();
            m_Txt_HighestScore.text = m_DataManager.HistoryHighestScore.ToString();
            m_Txt_TargetScore.text = m_DataManager.TargetScore.ToString();

            SetScoreInfo();


            m_Txt_MidLevel.text = m_DataManager.CurrLevel.ToString();
            m_Txt_MidTargetScore.text = m_DataManager.TargetScore.ToString();
        }

        public void ShowLevelAndTargetScore(Action callback)
        {
            // Two chained tweens: after 0.5 s the tip slides to x 0 over 1 s, waits 0.8 s, slides
            // to the negated start x over 1 s, then is reset and the callback runs, about 3.3 s
            // after the call.
            LeanTween.moveX(m_LevelTip.GetComponent<RectTransform>(), Vector3.zero.x, 1f).setDelay(0.5f).setOnComplete(() =>
            {
                LeanTween.moveX(m_LevelTip.GetComponent<RectTransform>(), -m_MidLabelPosition.x, 1f).setDelay(0.8f).setOnComplete(() =>
                {
                    m_LevelTip.transform.position = m_MidLabelPosition;

                    if (callback != null)
                    {
                        callback();
                    }
                });
            });
        }

        public void ShowScoreTip(int count)
        {
            // Only the text's tween is checked, but all three fades are cancelled so a new tip
            // restarts from full opacity instead of finishing an older fade.
            if (LeanTween.isTweening(m_ScoreTip.gameObject))
            {
                LeanTween.cancel(m_ScoreTip.gameObject);
                LeanTween.cancel(m_ScoreTipBg.gameObject);
                LeanTween.cancel(m_ScoreTipLabel.gameObject);
            }

            m_ScoreTip.color = new Color32(255, 255, 255, 255);
            m_ScoreTipBg.color = new Color32(255, 255, 255, 255);
            m_ScoreTipLabel.color = new Color32(255, 255, 255, 255);

            var addScore = GetScore(count);
            m_ScoreTip.text = addScore.ToString();
            // Relies on m_DataManager already being set by OnShow, SetScoreInfo or SetLevelInfo,
            // since it is not fetched here.
            m_DataManager.CurrScore += addScore;
            SetScoreInfo();

            LeanTween.alphaText(m_ScoreTip.rectTransform, 0, 3f);
            LeanTween.alphaText(m_ScoreTipLabel.rectTransform, 0, 3f);
            LeanTween.alpha(m_ScoreTipBg.rectTransform, 0, 3f);
        }

        public void ShowComboImage(int index)
        {
            // Indexes outside 0 to 2 are ignored, so m_ComboSprites needs at least three entries
            // for index 2 to work.
            if (index < 0 || index > 2)
            {
                return;
            }

            m_Img_Combo.sprite = m_ComboSprites[index];
            m_Img_Combo.SetNativeSize();

            if (LeanTween.isTweening(m_Img_Combo.gameObject))
            {
                LeanTween.cancel(m_Img_Combo.gameObject);
            }

            m_Img_Combo.color = new Color32(255, 255, 255, 255);
            LeanTween.alpha(m_Img_Combo.rectTransform, 0, 2f);
        }

        public void ShowPassImage()
        {
            // Same slide pattern as the level tip but faster and without a callback; the image
            // returns to the stored x at the end.
            LeanTween.moveX(m_PassImage.GetComponent<RectTransform>(), Vector3.zero.x, 0.8f).setDelay(0.01f).setOnComplete(() =>
            {
                LeanTween.moveX(m_PassImage.GetComponent<RectTransform>(), -m_MidLabelPosition.x, 0.8f).setDelay(0.8f).setOnComplete(() =>
                {
                    m_PassImage.transform.position = new Vector2(m_MidLabelPosition.x, m_PassImage.transform.position.y);
                });
            });
        }

        public void ShowRewardTip(int leaveNum, Action callback)
        {
            m_Txt_LeaveNum.text = leaveNum.ToString();
            // The shown reward comes from DataManager.GetReward for the remaining count;
            // SetRewardNum can overwrite it later.
            var reward = m_DataManager.GetReward(leaveNum);
            m_Txt_RewardNum.text = reward.ToString();

            // The callback fires when the tip reaches x 0, and the tip stays on screen until
            // RemoveRewardTip moves it away.
            LeanTween.moveX(m_RewardTip.GetComponent<RectTransform>(), Vector3.zero.x, 0.8f).setDelay(0.01f).setOnComplete(() =>
            {
                if(callback != null)
                {
                    callback();
                }
            });
        }

        public void SetRewardNum(int rewardNum)
        {
            m_Txt_RewardNum.text = rewardNum.ToString();
        }

        public void RemoveRewardTip(Action callback)
        {
            // Slides out quickly and restores the stored x before the callback, so ShowRewardTip
            // can bring it in again.
            LeanTween.moveX(m_RewardTip.GetComponent<RectTransform>(), -m_MidLabelPosition.x, 0.1f).setDelay(.2f).setOnComplete(() =>
            {
                m_RewardTip.transform.position = new Vector2(m_MidLabelPosition.x, m_RewardTip.transform.position.y);
                if(callback != null)
                {
                    callback();
                }
            });
        }

        public RectTransform GetRewarTip()
        {
            return m_RewardTip.GetComponent<RectTransform>();
        }

        private void OnClickPause()
        {
            // Fetches the GameManager singleton here if OnShow has not cached it yet.
            if (m_GameManager == null)
            {
                m_GameManager = GameManager.Instance;
            }

            m_GameManager.OnPause();
        }

        private void OnClickBack()
        {
            if (m_GameManager == null)
            {
                m_GameManager = GameManager.Instance;
            }

            m_GameManager.OpenMessagePanel();
        }

        private int GetScore(int deletedCount)
        {
            // Grows with the square of the number removed: 4 removed gives 4*4*5 = 80 points and 2
            // gives 20.
            return deletedCount * deletedCount * 5;
        }
    }
}
