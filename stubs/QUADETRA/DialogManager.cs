// Stand-in for the vendor SDK's native dialog (QUADETRA.QUADETRANative): Dialog logs the
// dialog and keeps it open until the host answers with a button index ("0" or "1").
using UnityEngine;
using QUADETRA.QUADETRAUtils;

namespace QUADETRA.QUADETRANative
{
	public class DialogManager : MonoBehaviour
	{
		public delegate void OnDialogClosed(string result);

		private OnDialogClosed callback;

		public static DialogManager Instance {
			get { return SingletonGO<DialogManager>.Instance; }
		}

		public bool IsOpen { get; private set; }
		public string Title { get; private set; }
		public string Message { get; private set; }

		/// <summary>
		/// Opens the dialog (a newer one takes the place of an open one); button1 may be null for
		/// a one-button dialog.
		/// </summary>
		public void Dialog(string title, string message, string button0, string button1, OnDialogClosed callback)
		{
			Title = title;
			Message = message;
			this.callback = callback;
			IsOpen = true;
			Debug.Log("Dialog: " + title + " - " + message + " [0: " + button0 + "]" + (button1 != null ? " [1: " + button1 + "]" : ""));
		}

		/// <summary>
		/// The host presses a button: closes the dialog and runs its callback with the index.
		/// </summary>
		public void Answer(string buttonIndex)
		{
			if (!IsOpen) {
				return;
			}
			IsOpen = false;
			OnDialogClosed closed = callback;
			callback = null;
			Debug.Log("Dialog answered: " + buttonIndex);
			if (closed != null) {
				closed(buttonIndex);
			}
		}
	}
}
