// Stand-in for the Unity engine's UI (UnityEngine.UI): Button, clicked through the event system.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>Invokes onClick on a pointer click while it is active, enabled and interactable.</summary>
	public class Button : MonoBehaviour, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public bool interactable = true;

		[SerializeField]
		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!isActiveAndEnabled || !interactable) return;
			m_OnClick.Invoke();
		}
	}
}
