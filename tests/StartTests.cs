using System.IO;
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
        Assert.Contains("MenuUI\n  VisibleRoot\n    VersionLabel \"Ver 1.0.0\"", play.Run("show MenuUI"));
    }

    [Fact]
    public void WithCloudSaveOnTheStartLoadsANewerCloudRecordBeforeTheMenu()
    {
        string dir = ServiceTests.Dir(ServiceTests.CloudOn(null));
        File.WriteAllText(Path.Combine(dir, "Snapshots", "Record"), ServiceTests.Cloud(10, 42));
        using Play play = new Play(dir);
        Assert.Contains("Google+連線: True", play.Log);
        int loaded = play.Log.IndexOf("讀取雲端存檔: res=True,state=1");
        Assert.InRange(loaded, 0, play.Log.IndexOf("GA view: 選單介面"));
        Assert.Equal(42, RecordMgr.RData.Diamond);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }
}
