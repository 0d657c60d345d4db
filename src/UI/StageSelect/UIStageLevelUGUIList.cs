/*
 * Serializable reorderable array type that holds UIStageLevelUGUI entries for inspector lists.
 */
using System;
using EscapeSystem;
using Malee;
using UnityEngine;
using UnityEngine.UI;


namespace UI.StageSelect
{
	[System.Serializable]
	public class UIStageLevelUGUIList : ReorderableArray<UIStageLevelUGUI> { }
}
