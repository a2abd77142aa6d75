/*
 * Pause dialog. Prepare sets the sound and music icons from the current SoundManager state, and
 * Init wires the six buttons. Sound and Music toggle their setting and redraw their icon without
 * closing the dialog. Shop opens the shop on top of it. Select Level and Home close the dialog and
 * change scene, with Home first reporting ACTION_HOME. Resume closes the dialog and reports
 * ACTION_RESUME through the data's callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[PrefabAttribute (name = "Prefabs/Dialog/DialogClassicGamePause", siblingIndex = 100)]
public class DialogClassicGamePausePrefab : BaseDialog<DialogClassicGamePause, DialogClassicGamePausePrefab>
{
	public Button btnSelectLevel;
	public Button btnSound;
	public Button btnMusic;
	public Button btnShop;
	public Button btnHome;
	public Button btnResume;

	protected override void Prepare ()
	{
		setSpriteBtnMusic ();
		setSpriteBtnSound ();
	}

	protected override void Init ()
	{		
		btnSelectLevel.onClick.AddListener (OnSelectLevelClick);
		btnSound.onClick.AddListener (OnSoundClick);
		btnMusic.onClick.AddListener (OnMusicClick);
		btnShop.onClick.AddListener (OnShopClick);
		btnHome.onClick.AddListener (OnHomeClick);
		btnResume.onClick.AddListener (OnResumeClick);
			
	}

	public void OnSelectLevelClick ()
	{	
		Close ();
		MySceneManager.Instance.ChangeScene (EScene.SELECT_LEVEL);
	}

	public void OnSoundClick ()
	{	
		
		// The current state is read and its inverse written, then the icon is redrawn from the new
		// state.
		SoundManager.SetOnSound (!SoundManager.IsOnSound ());
		setSpriteBtnSound ();
	
	}

	void setSpriteBtnSound ()
	{
		// Enabled uses the -e sprite and disabled the -d sprite; music follows the same pattern.
		if (SoundManager.IsOnSound ()) {
			btnSound.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/ico-sound-e");
		} else {
			btnSound.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/ico-sound-d");
		}
	}

	public void OnMusicClick ()
	{
		SoundManager.SetOnMusic (!SoundManager.IsOnMusic ());
		setSpriteBtnMusic ();
	}

	void setSpriteBtnMusic ()
	{
		if (SoundManager.IsOnMusic ()) {
			btnMusic.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/ico-music-e");
		} else {
			btnMusic.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/ico-music-d");
		}
	}

	public void OnShopClick ()
	{	
		new DialogShop ().Show ();
	}

	public void OnHomeClick ()
	{	
		Close ();

		// The callback fires before the scene change is requested, so the caller can react first.
		if (null != data.callbackAction) {
			data.callbackAction (DialogClassicGamePause.ACTION_HOME);
		}

		MySceneManager.Instance.ChangeScene (EScene.HOME);
	}

	public void OnResumeClick ()
	{	
		Close ();
		if (null != data.callbackAction) {
			data.callbackAction (DialogClassicGamePause.ACTION_RESUME);
		}
	}
}
