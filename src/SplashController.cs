/*
 * Runs one-time startup setup in Awake. It then fades the studio logo in, holds it, fades it out
 * and switches to the home scene about 3.5 seconds after Start.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SplashController : BaseScene
{
	public Image logoStudio;

	public Image logoGame;

	private void Awake()
	{
		Locallize.InitLocalize();
		SoundManager.InitSound();
		GameManager.InitLevel();
		GameManager.InitHint();
		FirebaseManager.InitFirebase();
		// Both logos start with alpha 0 so they are invisible until faded.
		logoStudio.color = new Color(255f, 255f, 255f, 0f);
		logoGame.color = new Color(255f, 255f, 255f, 0f);
	}

	public override void Start()
	{
		StartCoroutine(DelayToGoHome());
	}

	private IEnumerator DelayToGoHome()
	{
		logoStudio.DOColor(Color.white, 1f);
		// The wait begins with the one-second fade-in, so the logo stays fully shown for about two
		// seconds.
		yield return new WaitForSeconds(3f);
		logoStudio.DOColor(new Color(255f, 255f, 255f, 0f), 0.5f);
		// This wait matches the fade-out length, so the scene changes only once the logo has
		// vanished.
		yield return new WaitForSeconds(0.5f);
		MySceneManager.Instance.ChangeScene(EScene.HOME);
	}
}
