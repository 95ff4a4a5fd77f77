using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StandInTests
{
    [Fact]
    public void OneTimeSaveStoresTheDefaultsOnceAndTheyOutliveARestart()
    {
        var data = System.IO.Directory.CreateTempSubdirectory().FullName;
        void Start()
        {
            Host.Reset();
            Application.persistentDataPath = data;
            Host.AddScene("Splash", 0, () => new GameObject("splash").AddComponent<oneTimeSave>());
            SceneManager.LoadScene("Splash");
            Host.Frame();
            Host.Frame();
        }
        Start();
        Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
        Assert.Equal("On", PlayerPrefs.GetString("Music"));
        PlayerPrefs.SetInt("currentLevel", 7);
        Start();
        Assert.Equal(7, PlayerPrefs.GetInt("currentLevel"));
        Assert.Equal(5, PlayerPrefs.GetInt("remainingBoostPowerUp"));
    }
}
