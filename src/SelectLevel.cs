using UnityEngine;
using UnityEngine.UI;

public class SelectLevel : BaseScene
{
	public Button btnBack;

	public GameObject list;

	public GameObject item;

	public TextBesideIcon viewAllStarCollected;

	public override void Start()
	{
		base.Start();
		PackData packData = GameManager.selectingPack;
		foreach (LevelData levelData in packData.GetListLevel())
		{
			GameObject itemObject = Instantiate(item, list.transform);
			itemObject.transform.localScale = Vector3.one;
			itemObject.GetComponent<ItemLevel>().InitLevel(levelData);
		}
		viewAllStarCollected.SetText(packData.GetNumStarCollected().ToString("00") + "/" + packData.GetTotalStar().ToString("00"));
		btnBack.onClick.AddListener(delegate
		{
			MySceneManager.Instance.ChangeScene(EScene.SELECT_PACK);
		});
	}
}
