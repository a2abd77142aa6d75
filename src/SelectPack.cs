/*
 * Builds the classic-mode pack selection screen. It creates one item per pack under the list
 * container, shows a collected/total star counter and wires the back button to the home scene.
 */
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
		ModeData modeData = GameManager.GetModeData((int)Constant.GameMode.CLASSIC);
		List<PackData> packs = modeData.GetListPack();
		foreach (PackData packData in packs)
		{
			GameObject itemObject = Instantiate(item, list.transform);
			itemObject.transform.localScale = Vector3.one;
			// Each item is handed its pack data to display.
			itemObject.GetComponent<ItemPack>().InitPack(packData);
		}
		// The "00" format pads to at least two digits, so 7 of 120 stars reads "07/120".
		viewAllStarCollected.SetText(GameManager.GetNumStarCollected().ToString("00") + "/" + GameManager.GetTotalStar().ToString("00"));
		btnBack.onClick.AddListener(delegate
		{
			MySceneManager.Instance.ChangeScene(EScene.HOME);
		});
	}
}
