/*
 * Shop dialog view that shows the hint count and rewards a watched video with one hint; the count
 * label is set in Init and refreshed on the UPDATE_HINT event.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[PrefabAttribute(name = "Prefabs/Dialog/DialogShop", siblingIndex = 100)]
public class DialogShopPrefab : BaseDialog<DialogShop,DialogShopPrefab>
{
    public Button btnClose;
    public Text txtHint;
    protected override void Prepare()
    {
       

    }

    protected override void Init()
    {
        this.btnClose.onClick.AddListener(this.OnCloseClick);

        setTextHint();
    }

    public void OnCloseClick()
    {
        this.Close();

    }

    public void setTextHint(){
        txtHint.text = AppUtils.GetNumHint() + "";
    }
    public void onWatchVideoReward(){
        // The first callback runs on reward, showing a notice and adding one hint; the second
        // shows a failure notice.
        GoogleAdmob.ins.showVideoReward(()=>{
            new DialogNotify(Locallize.GetText(TextConst.GET_1_HINT_FREE)).Show();
            AppUtils.UpdateNumHint(1);
        }, ()=>{
            new DialogNotify(Locallize.GetText(TextConst.GET_REWARD_FAIL)).Show();
        });
    }

    public void test(){
        Debug.Log("---------------------------------------");
    }
    public void onBuyHint(){

    }
    /// <summary>
    /// Rereads the count from AppUtils instead of the event data, so the label matches the stored
    /// total.
    /// </summary>
    [EventAttribute("UPDATE_HINT", true)]
    public void EventUpdateHint(UpdateHintData data){
        txtHint.text = AppUtils.GetNumHint() + "";
    }
   
}
