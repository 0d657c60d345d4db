using UnityEngine;

namespace UI
{
	/// <summary>
	/// Root of a stage's UI: holds the toolbar, the text window and the parent of NGUI close-ups.
	/// </summary>
	public class UIManager : MonoBehaviour
	{
		[SerializeField] UIToolBar toolbar;
		[SerializeField] UITextWindow textwindow;
		[SerializeField] Transform upobjparent;

		public UIToolBar ToolBar { get { return toolbar; } }
		public UITextWindow TextWindow { get { return textwindow; } }
		public Transform GetUpobjParent { get { return upobjparent; } }

		public void Init(BaseGameManager manager) {
			toolbar.Init(manager);
			textwindow.Init();
			// Includes inactive children so hidden UI parts are initialised too.
			IUIObject[] uiobjects = GetComponentsInChildren<IUIObject>(true);
			for (int i = 0; i < uiobjects.Length; i++) {
				uiobjects[i].Init(manager);
			}
		}
	}
}
