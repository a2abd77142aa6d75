using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SelectPack : BaseScene
{
	public Button btnBack;

	public GameObject list;

	public GameObject item;

	public TextBesideIcon viewAllStarCollected;

	public override void Start()
	{
		base.Start();
		ModeData modeData = GameManager.GetModeData(0);
		List<PackData> list = modeData.GetListPack();
		foreach (PackData item in list)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(this.item, this.list.transform);
			// Forces unit scale on each instantiated row so the layout is not affected by the
			// scale stored on the prefab.
			gameObject.transform.localScale = Vector3.one;
			ItemPack component = gameObject.GetComponent<ItemPack>();
			component.InitPack(item);
		}
		// The "00" format pads to two digits, so 7 of 45 stars shows "07/45"; values of 100 or
		// more print in full.
		viewAllStarCollected.SetText(GameManager.GetNumStarCollected().ToString("00") + "/" + GameManager.GetTotalStar().ToString("00"));
		btnBack.onClick.AddListener(delegate
		{
			Singleton<MySceneManager>.Instance.ChangeScene(EScene.HOME);
		});
	}
}
