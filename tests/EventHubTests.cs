using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EventHubTests
{
    [Fact]
    public void ListenerGetsPushedEventsUntilItsObjectIsDestroyed()
    {
        var shop = new GameObject("shop").AddComponent<DialogShopPrefab>();
        shop.txtHint = new GameObject("txtHint").AddComponent<Text>();
        Engine.RunFrame();

        AppUtils.UpdateNumHint(1);
        Assert.Equal(AppUtils.GetNumHint().ToString(), shop.txtHint.text);

        Object.Destroy(shop.gameObject);
        Engine.RunFrame();
        shop.txtHint.text = "";
        AppUtils.UpdateNumHint(1);
        Assert.Equal("", shop.txtHint.text);
    }
}
