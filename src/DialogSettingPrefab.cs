/*
 * Settings dialog view: Prepare syncs the sound and music icons with SoundManager's current flags,
 * Init attaches the click handlers, and each toggle flips its flag, then refreshes its icon. The
 * remaining buttons open external pages through AppUtils or close the dialog.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[PrefabAttribute(name = "Prefabs/Dialog/DialogSetting", siblingIndex = 100)]
public class DialogSettingPrefab : BaseDialog<DialogSetting,DialogSettingPrefab>
{
    public Button btnRemoveAds, btnSound, btnMusic, btnRate, btnFacebook, btnInsta, btnClose;

    protected override void Prepare()
    {
        // Icons are read from SoundManager rather than stored here, so they match whatever the
        // flags are when this runs.
        this.setSpriteBtnSound();
        this.setSpriteBtnMusic();
    }

    protected override void Init()
    {

        this.btnRemoveAds.onClick.AddListener(this.OnRemoveAdsClick);
        this.btnSound.onClick.AddListener(this.OnSoundClick);
        this.btnMusic.onClick.AddListener(this.OnMusicClick);
        this.btnRate.onClick.AddListener(this.OnRateClick);
        this.btnFacebook.onClick.AddListener(this.OnFacebookClick);
        this.btnInsta.onClick.AddListener(this.OnInstaClick);
        this.btnClose.onClick.AddListener(this.OnCloseClick);
    }
   
    public void OnRemoveAdsClick()
    {

    }

    public void OnSoundClick()
    {
        // Flips the stored flag, e.g. on becomes off, then redraws the icon from the new value, so
        // the icon always follows SoundManager.
        SoundManager.SetOnSound(!SoundManager.IsOnSound());
        this.setSpriteBtnSound();
    }

    private void setSpriteBtnSound(){
        // The e icon marks sound on and the d icon marks it off.
        if(SoundManager.IsOnSound()){
            this.btnSound.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/ico-sound-e");
        }else{
             this.btnSound.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/ico-sound-d");
        }
    }
    public void OnMusicClick()
    {
        // Same toggle as sound, applied to the music flag and its own e and d icons.
        SoundManager.SetOnMusic(!SoundManager.IsOnMusic());
        this.setSpriteBtnMusic();
    }

    private void setSpriteBtnMusic()
    {
        if (SoundManager.IsOnMusic())
        {
            this.btnMusic.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/ico-music-e");
        }
        else
        {
            this.btnMusic.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/ico-music-d");
        }
    }


    public void OnRateClick()
    {
        AppUtils.OpenUrl("market://details?id=YOUR_APP_PACKAGE_ID");
    }

    public void OnFacebookClick()
    {
        AppUtils.OpenUrl("https://www.facebook.com/dorleno.jsc/");
    }

    public void OnInstaClick()
    {
        AppUtils.OpenUrl("https://www.facebook.com/dorleno.jsc/");
    }

    public void OnCloseClick()
    {
        this.Close();
    }
}
