using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Applies one colour to all listed uGUI images; null list or entries are skipped.
/// </summary>
public class uGUIChildColor : MonoBehaviour {
	[SerializeField] List<Image> childs;

	public void SetColor(Color color) {
		if (childs == null) { return; }
		for (int i = 0; i < childs.Count; i++) {
			if (childs[i] != null) {
				childs[i].color = color;
			}
		}
	}
}
