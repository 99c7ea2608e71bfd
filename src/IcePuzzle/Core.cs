/*
 * Enumerations naming UI screens, UI display categories and languages.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

namespace IcePuzzle
{
	public enum UiNames
	{
		eMainUi = 0,
		eSelectionUI,
		eGameUI,
		eOperationUI,
		eStoryUI,
		eHowToPlayUI
	}

	public enum UiType
	{
		eDefault = 0,
		eWindow,
		ePop,
		/// <summary>
		/// eMax sits after the real categories, so its value, 3, equals their count.
		/// </summary>
		eMax
	}

	public enum eLan
	{
		CN = 0,
		EN
	}
}
