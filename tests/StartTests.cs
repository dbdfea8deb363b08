using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootGoesThroughBillingIntoTheMenu()
    {
        using Play play = new Play();
        Assert.Contains("初始化IAP: True", play.Log);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Contains("MenuUI", play.Run("show MenuUI"));
    }
}
