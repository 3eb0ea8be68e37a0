// One test a job of ../shared/JOBS.md, then the rules they rest on, through the example's scenes.
// One class: the stand-ins hold static state, so xunit runs these one after another.
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>
/// xunit creates a new instance for each test, so the constructor resets the shared static state
/// before every test.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Level N's best score is saved under the key at index N; index 0 belongs to the menu and is
    /// never read.
    /// </summary>
    static readonly string[] BestKeys = { "", "best", "best1", "best2" };

    public GameTests()
    {
        foreach (var key in new[] { "music", "sound", "best", "best1", "best2" }) PlayerPrefs.DeleteKey(key);
        Input.axes.Clear();
        Input.held.Clear();
        Input.acceleration = default;
        SystemInfo.deviceType = DeviceType.Desktop;
        Engine.quit = false;
        // Starting the menu sets tut, so it is cleared here so that a level loaded directly starts
        // without the tutorial.
        LevelClick.tut = false;
        Example.Register();
    }

    /// <summary>
    /// One frame finishes the load, so callers can look up the new scene's objects right after.
    /// </summary>
    static void Load(int level)
    {
        Application.LoadLevel(level);
        Engine.Frame();
    }

    /// <summary>
    /// Valid only in a level; in the menu sphere is null.
    /// </summary>
    static PlayerController Player => Example.sphere.GetComponent<PlayerController>();
    static AudioSource Audio(string name) => GameObject.Find(name).GetComponent<AudioSource>();
    static GameObject[] Shown => Example.pickups.Where(g => g.activeSelf).ToArray();

    [Fact]
    public void CoinSpinsHalfATurnASecond()
    {
        Load(1);
        var coin = Shown.Single().transform;
        Engine.Run(1);
        // Within one decimal place, one second of spin turns the coin 180 degrees.
        Assert.Equal(180, coin.localEulerAngles.z, 1);
    }

    [Fact]
    public void MenuStartSetsTutorialAndStopsMusicSavedOff()
    {
        // A saved 2 means off, matching what the toggle writes when switched off.
        PlayerPrefs.SetInt("music", 2);
        Load(0);
        Assert.True(LevelClick.tut);
        Assert.False(Example.click.toggle.isOn);
        Assert.False(Audio("menu music").playing);
    }

    /// <summary>
    /// A saved 2 turns both toggles off and both volumes to 0; a saved 1, or no saved value, leaves
    /// them on at volume 1.
    /// </summary>
    [Theory]
    [InlineData(2, false, 0f)]
    [InlineData(1, true, 1f)]
    [InlineData(null, true, 1f)]
    public void SavedSettingsSetTogglesAndVolumes(int? saved, bool on, float volume)
    {
        if (saved is int s) { PlayerPrefs.SetInt("music", s); PlayerPrefs.SetInt("sound", s); }
        Load(0);
        Assert.Equal(on, Example.click.toggle.isOn);
        Assert.Equal(on, Example.click.toggle1.isOn);
        Load(1);
        Assert.Equal(volume, Audio("Sphere").volume);
        Assert.Equal(volume, Player.audio.volume);
    }

    [Fact]
    public void MusicToggleSavesAndPlaysOrStops()
    {
        Load(0);
        Example.click.toggle.isOn = false;
        // Switching off saves 2 and switching on saves 1.
        Assert.Equal(2, PlayerPrefs.GetInt("music"));
        Assert.False(Audio("menu music").playing);
        Example.click.toggle.isOn = true;
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.True(Audio("menu music").playing);
    }

    [Fact]
    public void SoundToggleSaves()
    {
        Load(0);
        Example.click.toggle1.isOn = false;
        Assert.Equal(2, PlayerPrefs.GetInt("sound"));
        Example.click.toggle1.isOn = true;
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
    }

    [Fact]
    public void LevelSelectLoadsAndDestroysTheLevelsBanner()
    {
        Load(0);
        var click = Example.click;
        // Before any frame runs, the control is hidden and the loading image shown.
        click.LoadScene(2);
        Assert.False(click.control.activeSelf);
        Assert.True(click.loadingImage.activeSelf);
        Engine.Frame();
        Assert.Equal(2, Application.loadedLevel);
        // The banner is read while still in level 2, because leaving for level 3 destroys it
        // before the next frame.
        var banner = Player.bannerView;
        Example.click.LoadScene(3);
        Assert.Equal("destroyed", banner.state);
        Engine.Frame();
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void EscapeShowsExitThenQuitsAndLeavesLevels()
    {
        Load(0);
        var exit = Example.click.exit;
        Example.Escape();
        Assert.True(exit.activeSelf);
        // After three seconds the panel hides itself without quitting; the next Escape sets
        // Engine.quit.
        Engine.Run(3);
        Assert.False(exit.activeSelf);
        Assert.False(Engine.quit);
        Example.Escape();
        Assert.True(Engine.quit);
        Load(3);
        var loading = Example.click.loadingImage;
        var banner = Player.bannerView;
        // In a level, Escape shows the loading image, destroys the banner and is back in the menu
        // after its single frame.
        Example.Escape();
        Assert.True(loading.activeSelf);
        Assert.Equal("destroyed", banner.state);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void BackHeldOnAHandheldOnlyShowsTheExitPanel()
    {
        SystemInfo.deviceType = DeviceType.Handheld;
        Load(0);
        Example.Escape();
        // Escape stays held for a second frame, and the game still does not quit.
        Input.held.Add(KeyCode.Escape);
        Engine.Frame();
        Assert.True(Example.click.exit.activeSelf);
        Assert.False(Engine.quit);
    }

    [Fact]
    public void TutorialBlinksForThreeSecondsFromTheMenu()
    {
        Load(0);
        Example.click.LoadScene(1);
        Engine.Frame();
        var loader = GameObject.Find("loader").GetComponent<LoadingScript>();
        for (int frame = 1; frame < 150; frame++)
        {
            Engine.Frame();
            // Frames 1 to 24 hide the tutorial, 25 to 49 show it, 50 hides it again, and so on up
            // to frame 149.
            Assert.Equal(frame % 50 >= 25, loader.tutorial.activeSelf);
        }
        Assert.True(loader.disable.activeSelf);
        // One more second ends the blinking: the disabled object hides and the tutorial stays
        // shown.
        Engine.Run(1);
        Assert.False(loader.disable.activeSelf);
        Assert.True(loader.tutorial.activeSelf);
    }

    [Fact]
    public void TutorialSkippedWhenNotFromTheMenu()
    {
        Load(2);
        var loader = GameObject.Find("loader").GetComponent<LoadingScript>();
        // Loading the level directly, with tut false, skips the blinking altogether.
        Assert.False(loader.disable.activeSelf);
        Assert.True(loader.tutorial.activeSelf);
    }

    [Fact]
    public void LevelStartRequestsAdsAndShowsBestAndOnePickup()
    {
        // best2 is level 3's key, so the best label shows 7.
        PlayerPrefs.SetInt("best2", 7);
        Load(3);
        Assert.Equal("hidden", Player.bannerView.state);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal("Best:7", Player.bestText.text);
        Assert.Single(Shown);
    }

    [Theory]
    [InlineData(DeviceType.Desktop)]
    [InlineData(DeviceType.Handheld)]
    public void SteeringPushesForwardAndBackwardShowsTheHint(DeviceType device)
    {
        SystemInfo.deviceType = device;
        Load(1);
        // The desktop steers with the Vertical axis and the handheld with the acceleration's y.
        void Steer(float y)
        {
            if (device == DeviceType.Desktop) Input.axes["Vertical"] = y;
            else Input.acceleration = new Vector3(0, y, 0);
        }
        Steer(1);
        Engine.Run(1);
        // From the start at -8.1, one second of forward push carries the ball past -7.
        Assert.True(Example.sphere.transform.position.z > -7);
        Steer(-1);
        var z = Example.sphere.transform.position.z;
        // With the velocity zeroed, any change in z over the next frame would come from the
        // backward push; an unchanged z shows it adds no force.
        Example.sphere.GetComponent<Rigidbody>().velocity = default;
        Engine.Frame();
        Assert.True(Player.back.activeSelf);
        Assert.Equal(z, Example.sphere.transform.position.z);
        Steer(0);
        // One second of neutral input hides the hint again.
        Engine.Run(1);
        Assert.False(Player.back.activeSelf);
    }

    [Fact]
    public void BackwardIgnoredWhileTutorialOrGameOverShows()
    {
        Load(0);
        Example.click.LoadScene(1);
        Engine.Frame();
        Input.axes["Vertical"] = -1;
        Engine.Run(1);
        Assert.False(Player.back.activeSelf);
        // While the tutorial shows, backward input moves the ball behind the start line at -8.1
        // and shows no hint.
        Assert.True(Example.sphere.transform.position.z < -8.1f);
        Input.axes["Vertical"] = 0;
        Engine.Run(3);
        // Touching the goal ends the game, and backward input still shows no hint afterwards.
        Example.Touch(Example.goal);
        Input.axes["Vertical"] = -1;
        Engine.Frame();
        Assert.False(Player.back.activeSelf);
    }

    [Theory]
    [InlineData(1, -8.1f)]
    [InlineData(2, -11.7f)]
    [InlineData(3, -25.42f)]
    public void PickupScoresAndPutsTheBallOnTheStartLine(int level, float z)
    {
        Load(level);
        // The ball is moved away first so the check proves the pickup resets it.
        Example.sphere.transform.position = new Vector3(5, 0.5f, 5);
        Example.Touch(Shown.Single());
        Assert.Equal("Score:1", Player.timeText.text);
        Assert.True(Player.audio.playing);
        Assert.Single(Shown);
        var p = Example.sphere.transform.position;
        Assert.Equal((0.5f, z), (p.y, p.z));
        // Level 1 puts the ball back at x 0; the other levels allow any x from -8 to 7.
        Assert.InRange(p.x, level == 1 ? 0 : -8, level == 1 ? 0 : 7);
    }

    [Theory]
    [InlineData(1, null, 2, "Best:0")]
    [InlineData(2, 1, 2, "New:2")]
    [InlineData(3, 5, 5, "Best:5")]
    public void GameOverShowsResultAdsAndSavesTheBest(int level, int? saved, int best, string bestText)
    {
        // Level 1 saves 2 over nothing but still reads Best:0; level 2 beats 1 and reads New:2;
        // level 3 keeps 5 and reads Best:5.
        if (saved is int s) PlayerPrefs.SetInt(BestKeys[level], s);
        Load(level);
        var before = InterstitialAd.shown;
        Example.Touch(Shown.Single());
        Example.Touch(Shown.Single());
        Example.Touch(Example.goal);
        Assert.True(Player.result.activeSelf);
        Assert.Equal("Game Over: Score 2", Player.WinText.text);
        Assert.False(Player.audio.playing);
        Assert.Equal("shown", Player.bannerView.state);
        Assert.Equal(before + 1, InterstitialAd.shown);
        Assert.Equal(best, PlayerPrefs.GetInt(BestKeys[level]));
        Assert.Equal(bestText, Player.bestText.text);
        // Touching the goal again shows one more interstitial.
        Example.Touch(Example.goal);
        Assert.Equal(before + 2, InterstitialAd.shown);
    }
}
