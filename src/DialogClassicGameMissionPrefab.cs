/*
 * Pre-level mission dialog: Prepare fills the upper-cased level title, a mission icon and the
 * mission text, and Play closes the dialog and calls the data's callback with 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[PrefabAttribute (name = "Prefabs/Dialog/DialogClassicGameMission", siblingIndex = 100)]
public class DialogClassicGameMissionPrefab : BaseDialog<DialogClassicGameMission, DialogClassicGameMissionPrefab>
{
	public Text textLevel;
	public Text textMission;
	public Image imgMission;
	public Button btnPlay;

	protected override void Prepare ()
	{
		textLevel.text = String.Format (Locallize.GetText (TextConst.LEVEL_FM), data.levelInfo.level).ToUpper ();

		// The icon path is built from the level's mode, pack and level, in that order.
		imgMission.sprite = Resources.Load<Sprite> (
			String.Format ("Images/DesIcon/icon-mission-{0}-{1}-{2}", data.levelInfo.mode, data.levelInfo.pack, data.levelInfo.level));
		
		textMission.text = Locallize.GetTextLevel (data.levelInfo);
	}

	protected override void Init ()
	{
		btnPlay.onClick.AddListener (OnPlayClick);	
	}

	public void OnPlayClick ()
	{
		Close ();

		if (null != data.callbackAction) {
			data.callbackAction (0);
		}
	}
}
