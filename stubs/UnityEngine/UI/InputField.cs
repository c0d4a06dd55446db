// Stand-in for UnityEngine.UI.InputField: holds its text; ending an edit reports the text through onEndEdit.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		private string m_Text = "";
		private SubmitEvent m_OnEndEdit = new SubmitEvent();

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		public SubmitEvent onEndEdit
		{
			get { return m_OnEndEdit; }
			set { m_OnEndEdit = value; }
		}

		// The player leaves the field: Unity then sends onEndEdit with the typed text.
		public void DeactivateInputField()
		{
			m_OnEndEdit.Invoke(m_Text);
		}
	}
}
