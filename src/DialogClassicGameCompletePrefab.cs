/*
 * Level-complete dialog. Prepare shows the star count and disables Next Level when there is none,
 * and Init wires the six buttons and may show an interstitial ad. Shop and Remove Ads both open
 * the shop without closing this dialog. Resume, Restart and Next Level close it, report their
 * action code through the data's callback and restart background music. Select Level closes it and
 * changes scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[PrefabAttribute (name = "Prefabs/Dialog/DialogClassicGameComplete", siblingIndex = 100)]
public class DialogClassicGameCompletePrefab : BaseDialog<DialogClassicGameComplete, DialogClassicGameCompletePrefab>
{
	public Button btnShop;
	public Button btnRemoveAds;
	public Button btnResumse;
	public Button btnRestart;
	public Button btnSelectLevel;
	public Button btnNextLevel;

	public ThreeStar threeStar;

	protected override void Prepare ()
	{		
		threeStar.SetStar (data.star);

		// With no next level the button is only disabled through its BaseButton; Init still adds
		// its click listener.
		if (data.nextLevel == null) {		
			btnNextLevel.GetComponent<BaseButton> ().SetEnable (false);
		}
	}

	protected override void Init ()
	{
		btnShop.onClick.AddListener (OnShopClick);	
		btnRemoveAds.onClick.AddListener (OnRemoveAdsClick);	
	
		btnResumse.onClick.AddListener (OnResumeClick);	
		btnRestart.onClick.AddListener (OnRestartClick);	
		btnSelectLevel.onClick.AddListener (OnSelectLevelClick);	
		btnNextLevel.onClick.AddListener (OnNextLevelClick);	

		// The ad is shown only from level 3 upward, so levels 1 and 2 finish without one.
		if (GameManager.selectingLevel.levelInfo.level >= 3) {
			GoogleAdmob.ins.showInterstitial ();
		}		
	}

	public void OnShopClick ()
	{
		new DialogShop ().Show ();
	}

	public void OnRemoveAdsClick ()
	{
		new DialogShop ().Show ();
	}

	public void OnResumeClick ()
	{
		// The callback and music restart run right after Close starts, while the panel is still
		// shrinking over 0.2 seconds.
		Close ();

		if (null != data.callbackAction) {
			data.callbackAction (DialogClassicGameComplete.ACTION_RESUME);
		}

		if (BgMusic.ins != null) {
			BgMusic.ins.playBgMusic ();
		}
	}

	public void OnRestartClick ()
	{
		Close ();

		if (null != data.callbackAction) {
			data.callbackAction (DialogClassicGameComplete.ACTION_RESTART);
		}

		if (BgMusic.ins != null) {
			BgMusic.ins.playBgMusic ();
		}
	}

	public void OnSelectLevelClick ()
	{
		Close ();

		MySceneManager.Instance.ChangeScene (EScene.SELECT_LEVEL);

		if (BgMusic.ins != null) {
			BgMusic.ins.playBgMusic ();
		}
	}

	public void OnNextLevelClick ()
	{
		Close ();

		if (null != data.callbackAction) {
			data.callbackAction (DialogClassicGameComplete.ACTION_NEXT_LEVEL);
		}

		if (BgMusic.ins != null) {
			BgMusic.ins.playBgMusic ();
		}
	}
}
