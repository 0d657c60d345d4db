using System.Collections;
using System.Collections.Generic;
using EscapeSystem.TextDataAsset;
using UnityEngine;

namespace UI
{
	/// <summary>
	/// Text window: shows one entry of the text data page by page; each tap turns a page and the
	/// tap on the last page closes it.
	/// </summary>
	public class UITextWindow : MonoBehaviour
	{
		[SerializeField] TextDataAssetData data;
		[SerializeField] GameObject body;
		[SerializeField] UILabel label;
		/// <summary>
		/// The character beside the text, shown in stages when CharaSwitch.IsChara.
		/// </summary>
		[SerializeField] GameObject chara;
		List<DataObj> pages;
		int page;

		public TextDataAssetData GetData { get { return data; } }
		public bool IsActive { get; private set; }

		/// <summary>
		/// The page shown now ("" while closed).
		/// </summary>
		public string Text { get; private set; }

		public void Init() {
			Close();
		}

		/// <summary>
		/// Shows the entry and ends once the player has closed the window.
		/// </summary>
		public IEnumerator EventShow(string leveltag, string calltag) {
			return IShow(leveltag, calltag, CharaSwitch.IsChara);
		}

		/// <summary>
		/// As EventShow, for text outside a stage (the ending): no character.
		/// </summary>
		public IEnumerator OnGameOutShow(string leveltag, string calltag) {
			return IShow(leveltag, calltag, false);
		}

		IEnumerator IShow(string leveltag, string calltag, bool ischara) {
			TextData textdata = data.GetTextData(leveltag, calltag);
			if (textdata == null || textdata.dataobjs.Count == 0) {
				Debug.LogWarning("no text " + leveltag + "/" + calltag);
				yield break;
			}
			pages = textdata.dataobjs;
			page = 0;
			IsActive = true;
			body.SetActive(true);
			chara.SetActive(ischara);
			ShowPage();
			while (IsActive) {
				yield return null;
			}
		}

		/// <summary>
		/// The player's tap on the window: next page, or close after the last.
		/// </summary>
		public void Next() {
			if (!IsActive) { return; }
			page++;
			if (page < pages.Count) {
				ShowPage();
			} else {
				AudioController.Play("text_close");
				Close();
			}
		}

		public void OnClose_NoSound() {
			Close();
		}

		void ShowPage() {
			Text = pages[page].text;
			label.text = Text;
		}

		void Close() {
			IsActive = false;
			Text = string.Empty;
			label.text = Text;
			body.SetActive(false);
		}
	}
}
