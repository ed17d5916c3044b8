/*
 * Message panel with a tip text and two buttons: confirm returns to the start menu through
 * GameManager and cancel hides this panel. OnInit adds both buttons to the base class's
 * m_ButtonList and registers their click events in one call. OnLeave cancels those events before
 * the base teardown runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.SoltaRix.gang
{
    public class MessagePanel : com.SoltaRix.game.UIWidgetBase
    {
        [SerializeField]
        private Text m_Txt_Tip;
        [SerializeField]
        private Button m_Btn_Confirm;
        [SerializeField]
        private Button m_Btn_Cancle;

        private GameManager m_GameManager;

        protected internal override void OnInit()
        {
            base.OnInit();
            // The list is created only if the base class has not already made it, and the two
            // buttons are then appended to it.
            if (m_ButtonList == null)
            {
                m_ButtonList = new List<Button>();
            }

            m_ButtonList.Add(m_Btn_Confirm);
            m_ButtonList.Add(m_Btn_Cancle);

            OnRegisterClickEvent();
        }

        protected internal override void OnShow()
        {
            base.OnShow();

            if (m_GameManager == null)
            {
                m_GameManager = GameManager.Instance;
            }
        }

        protected internal override void OnLeave()
        {
            OnCancelClickEvent();
            base.OnLeave();
        }

        protected internal override void OnClickButton(GameObject btn, UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnClickButton(btn, eventData);
            InvokeButton(btn.name);
        }

        private void OnClickConfirm()
        {
            // Fetches GameManager here if OnShow has not run yet.
            if (m_GameManager == null)
            {
                m_GameManager = GameManager.Instance;
            }

            m_GameManager.BackToStartMenu();
        }

        private void OnClickCancel()
        {
            HideUI();
        }
    }
}
