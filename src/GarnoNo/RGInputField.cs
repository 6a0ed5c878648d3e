/*
 * InputField that hides its placeholder while selected and shows it again on deselect, after the
 * base handling runs; a missing placeholder is skipped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace GarnoNo
{
	public class RGInputField : InputField
	{
		public override void OnSelect(BaseEventData eventData)
		{
			base.OnSelect(eventData);
			HandleOnSelect();
		}

		private void HandleOnSelect()
		{
			if (placeholder != null)
				placeholder.enabled = false;
		}

		public override void OnDeselect(BaseEventData eventData)
		{
			base.OnDeselect(eventData);
			HandleOnDeselect();
		}
		
		private void HandleOnDeselect()
		{
			if (placeholder != null)
				placeholder.enabled = true;
		}


	}
}
