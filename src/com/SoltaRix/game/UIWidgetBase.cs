/*
 * Gives UI widgets overridable hooks driven by Unity messages: Awake runs OnInit, OnEnable OnShow,
 * Start OnStart, Update OnUpdate, OnDisable OnHide and OnDestroy OnLeave. ShowUI and HideUI toggle
 * the GameObject, which fires OnShow and OnHide, and buttons gathered by GetButtons are wired to
 * OnClickButton by OnRegisterClickEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace com.SoltaRix.game
{
	public class UIWidgetBase : MonoBehaviour
	{
		protected List<Button> m_ButtonList;

		protected virtual void Awake()
		{
			OnInit();
		}

		/// <summary>
		/// Unity sends OnEnable before Start, so on first activation OnShow runs before OnStart,
		/// and again on every later re-enable.
		/// </summary>
		protected virtual void OnEnable()
		{
			OnShow();
		}

		protected virtual void Start()
		{
			OnStart();
		}

		protected virtual void Update()
		{
			OnUpdate();
		}

		protected virtual void OnDisable()
		{
			OnHide();
		}
		protected virtual void OnDestroy()
		{
			OnLeave();
		}

		protected internal virtual void OnInit()
		{
			
		}

		protected internal virtual void OnStart()
		{

		}

		protected internal virtual void OnShow()
		{

		}

		protected internal virtual void OnHide()
		{

		}

		protected internal virtual void OnUpdate()
		{

		}

		protected internal virtual void OnLeave()
		{

		}

		protected virtual void GetButtons(Transform nodeTransform, bool includeInactive = false)
		{
			if (m_ButtonList == null)
			{
				m_ButtonList = new List<Button>();
			}

			// Results are appended and the search includes nodeTransform itself, so calling this
			// over overlapping nodes lists a button twice.
			m_ButtonList.AddRange(nodeTransform.GetComponentsInChildren<Button>(includeInactive));
		}

		protected internal virtual void OnClickButton(GameObject btn, PointerEventData eventData)
		{
			PlayUISound();
		}

		protected internal virtual void InvokeButton(string buttonName)
		{
			// The handler is found by name at run time, e.g. buttonName "Play" calls OnClickPlay,
			// so renaming that method gives no compile error.
			Invoke("OnClick" + buttonName, 0);
		}

		protected internal virtual void OnEndDrag(GameObject btn, PointerEventData eventData)
		{

		}

		protected internal virtual void OnBeginDrag(GameObject btn, PointerEventData eventData)
		{

		}

		protected internal virtual void OnPointerUp(GameObject btn, PointerEventData eventData)
		{

		}

		protected internal virtual void OnPointerDown(GameObject btn, PointerEventData eventData)
		{

		}

		protected internal virtual void OnRegisterClickEvent()
		{
			if (m_ButtonList != null)
			{
				for (int i = 0; i < m_ButtonList.Count; i++)
				{
					// Subscribing is additive, so calling this twice without OnCancelClickEvent
					// makes each click run OnClickButton twice.
					EventTriggerListener.GetListener(m_ButtonList[i].gameObject).onPointerClick += OnClickButton;
				}
			}
		}

		protected internal virtual void OnCancelClickEvent()
		{
			if (m_ButtonList != null)
			{
				for (int i = 0; i < m_ButtonList.Count; i++)
				{
					EventTriggerListener.GetListener(m_ButtonList[i].gameObject).onPointerClick -= OnClickButton;
				}
			}
		}

		public void ShowUI()
		{
			gameObject.SetActive(true);
		}

		public void ShowUI(bool ignoreFade)
        {
            gameObject.SetActive(true);
        }

		public void HideUI()
		{
			gameObject.SetActive(false);
		}


		public void PlayUISound()
		{
		}
	}
}
