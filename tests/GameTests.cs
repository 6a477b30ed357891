/*
 * Drives the whole game through xUnit tests: the constructor captures console output, seeds
 * UnityEngine.Random and calls Player.Start, then each test sends text commands through
 * Player.Run, steps frames with Until and checks loaded scenes, root objects and UI texts. The
 * engine's scenes, scripts, coroutines and tweens live in static state shared by all tests, so
 * parallel runs are turned off and Dispose clears tweens and unloads every scene before the next
 * test. Sound, ads and opened URLs are checked by searching the captured log.
 */
using System;
using System.IO;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the player does, on the Title scene, and drives it with the player's commands.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// Debug.Log writes to Console, so every engine log line lands here for the tests to search.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Kept so Dispose can give Console its own output back.
    /// </summary>
    readonly TextWriter console = Console.Out;

    public GameTests()
    {
        Console.SetOut(log);
        // Seeding before Player.Start makes every UnityEngine.Random draw the same on each run.
        UnityEngine.Random.InitState(1);
        Player.Start();
    }

    public void Dispose()
    {
        GoogleMobileAds.Api.InterstitialAd.NoFill = false;
        DOTween.KillAll();
        // A last 0.05 s of frames runs before unloading; UnloadSceneAsync destroys roots at once,
        // so no scene stays loaded for the next test.
        Run("wait 0.05");
        foreach (var scene in Scenes()) SceneManager.UnloadSceneAsync(scene);
        DOTween.KillAll();
        Console.SetOut(console);
        // The engine catches exceptions from messages and coroutines and only logs them, so this
        // check is what fails the test on them.
        Assert.DoesNotContain("Exception", log.ToString());
    }

    static void Run(params string[] lines)
    {
        foreach (var line in lines) Player.Run(line);
    }

    static void Until(Func<bool> condition)
    {
        // At most 600 frames of 1/60 s, ten seconds of game time, before the condition must hold.
        for (int i = 0; i < 600 && !condition(); i++) Time.RunFrame(1 / 60f);
        Assert.True(condition());
    }

    static string[] Scenes() => Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name).ToArray();

    /// <summary>
    /// Only scene roots are listed, so a dango parented under a skewer is no longer counted.
    /// </summary>
    static GameObject[] Roots(string prefix) =>
        Enumerable.Range(0, SceneManager.sceneCount).SelectMany(i => SceneManager.GetSceneAt(i).GetRootGameObjects()).Where(o => o.name.StartsWith(prefix)).ToArray();

    /// <summary>
    /// Throws NullReferenceException when no active object has that name.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;

    static void EnterGame()
    {
        // The upward flick at x 252 that the title test follows through Load into MainGame.
        Run("flick 252 300 252 900");
        Until(() => Scenes().SequenceEqual(new[] { "MainGame" }));
    }

    [Fact]
    public void TitleMenuIsChosenBySkeweringIt()
    {
        var prompt = GameObject.Find("TextTopFlick").GetComponent<TextMeshProUGUI>();
        float alpha = prompt.color.a;
        Run("wait 0.5");
        // The prompt's alpha is expected to change within half a second.
        Assert.NotEqual(alpha, prompt.color.a);
        Assert.Contains("Ads: banner unexpected_platform loaded", log.ToString());

        // A flick at x 828 swaps Menu for a Menu2 copy, and one at x 540 brings back a Menu copy.
        Run("flick 828 300 828 900", "wait 1.2");
        Assert.Null(GameObject.Find("Menu"));
        Assert.NotNull(GameObject.Find("Menu2(Clone)"));
        Run("flick 540 300 540 900", "wait 1.2");
        Assert.NotNull(GameObject.Find("Menu(Clone)"));

        Run("flick 252 300 252 900");
        Assert.Contains("Ads: banner unexpected_platform destroyed", log.ToString());
        Until(() => Scenes().Contains("Load"));
        Assert.Contains("Title", Scenes());
        // The door is taken while Title is still loaded: at x 0 once Title is gone, then at -540
        // when only MainGame remains.
        var door = GameObject.Find("LeftDoor").transform;
        Until(() => !Scenes().Contains("Title"));
        Assert.Equal(0, door.localPosition.x);
        Until(() => Scenes().SequenceEqual(new[] { "MainGame" }));
        Assert.Equal(-540, door.localPosition.x);
    }

    [Fact]
    public void CreatorButtonOpensTheCreatorPage()
    {
        Run("tap CreatorButton");
        Assert.Contains("OpenURL https://creator-page.example/fanbox", log.ToString());
    }

    [Fact]
    public void DangoMakersSpawnEveryRoutineAndDangoVanishAtTheirTarget()
    {
        EnterGame();
        var first = Roots("Dango_");
        // Three dango at entry, six after 2.05 s, and after three more seconds the first three are
        // destroyed while the count stays at six.
        Assert.Equal(3, first.Length);
        Run("wait 2.05");
        Assert.Equal(6, Roots("Dango_").Length);
        Run("wait 3");
        Assert.All(first, dango => Assert.True(dango == null));
        Assert.Equal(6, Roots("Dango_").Length);
    }

    [Fact]
    public void FlickSkewersAndScoresTheDangoAboveThenTheSkewerFalls()
    {
        EnterGame();
        Run("release 540 300");
        Assert.Empty(Roots("Kushi"));

        var column = Roots("Dango_");
        // Waits until the column's first dango is past x -0.2 so the centre flick meets it.
        Until(() => column[0].transform.position.x > -0.2f);
        Run("flick 540 300 540 900");
        var kushi = Roots("Kushi").Single();
        Assert.Equal(3, kushi.GetComponent<KushiManager>().GetDangoArray().Length);
        Assert.All(column, dango => Assert.Same(kushi.transform, dango.transform.parent));

        var popup = GameObject.Find("AddScoreText(Clone)").transform.Cast<Transform>().Select(row => row.GetComponent<TextMeshProUGUI>().text).ToArray();
        // Popup rows 0 to 2 hold the dango scores, row 3 the multiplier and row 4 the total.
        Assert.Equal("×1.0", popup[3]);
        Run("wait 0.6");
        Assert.Equal(popup[4] + " 極", Text("TextTotalScore"));
        Run("wait 2.5");
        Assert.True(kushi == null);
    }

    [Theory]
    [InlineData(false, "shown and closed")]
    [InlineData(true, "failed to load: no fill")]
    public void KiwamiModeEndsAfterItsSkewersAndReturnsToTheTitle(bool noFill, string ad)
    {
        // Static, so Dispose resets it for later tests.
        GoogleMobileAds.Api.InterstitialAd.NoFill = noFill;
        EnterGame();
        Run("flick 540 300 540 900");
        // The count starts at two, so two shots end the mode.
        Assert.Equal("残り1", Text("TextKushiCount"));
        Run("flick 540 300 540 900", "wait 0.05");
        Assert.Equal("残り0", Text("TextKushiCount"));
        Assert.NotNull(GameObject.Find("TextEnd"));
        // At 1.35 s the return button is not shown yet; by 1.5 s the tap prompt is.
        Run("wait 1.35");
        Assert.Null(GameObject.Find("ReturnTitleButton"));
        Run("wait 0.15");
        Assert.NotNull(GameObject.Find("TextTap"));

        int skewers = Roots("Kushi").Length;
        Run("press 540 300");
        // After the end a press makes no new skewer.
        Assert.Equal(skewers, Roots("Kushi").Length);

        Run("tap ReturnTitleButton");
        Until(() => Scenes().SequenceEqual(new[] { "Title" }));
        Assert.Contains("Ads: interstitial unexpected_platform " + ad, log.ToString());
    }

    [Fact]
    public void SidewaysOrDownwardFlickIsAReleaseNotAShot()
    {
        EnterGame();
        // Neither the sideways nor the downward flick uses a shot, though both skewers still
        // appear; only log lines after the last "Audio door" are searched for a knock.
        Run("flick 300 300 900 300", "flick 540 900 540 300");
        Assert.Equal("残り2", Text("TextKushiCount"));
        Assert.DoesNotContain("Audio knock", log.ToString().Split("Audio door").Last());
        Assert.Equal(2, Roots("Kushi").Length);
        Run("wait 3.1");
        Assert.Empty(Roots("Kushi"));
    }

    [Fact]
    public void ExamplesListTogglesAndShowMeHidesItsCanvasAtFirst()
    {
        var list = new GameObject("Examples", typeof(ExamplesList)).GetComponent<ExamplesList>();
        list.Content = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();
        // A nonzero start so the reset to zero by ShowHide can be seen.
        list.Content.localPosition = new Vector3(3, 4);
        var canvas = new GameObject("Canvas", typeof(Canvas), typeof(ShowMe)).GetComponent<Canvas>();
        // Lets Awake and Start of the new scripts run before their effects are checked.
        Run("wait 0.1");
        Assert.False(list.gameObject.activeSelf);
        Assert.False(canvas.enabled);
        list.ShowHide();
        Assert.True(list.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, list.Content.localPosition);
        list.ShowHide();
        Assert.False(list.gameObject.activeSelf);
        // The canvas comes back after 0.55 s of frames in all.
        Run("wait 0.45");
        Assert.True(canvas.enabled);
    }

    /// <summary>
    /// Skewers dango of the given colours, top first, scores them and returns the popup's five texts.
    /// </summary>
    static string[] Score(params DangoColor[] colors)
    {
        Run("press 540 300");
        var kushi = Roots("Kushi").Last().GetComponent<KushiManager>();
        // GetDangoArray lists the last skewered dango first, so feeding the colours reversed gives
        // back the given order: red, white, green is fed as green, white, red.
        foreach (var color in colors.Reverse())
        {
            var dango = new GameObject("Test dango", typeof(DangoManager));
            dango.GetComponent<DangoManager>().color = color;
            kushi.KushizashiDango(dango);
        }
        // Called directly, so scoring does not wait for a flick to hit anything.
        GameObject.Find("ScoreManager").GetComponent<ScoreManager>().AddScore(kushi);
        Run("release 540 300");
        // The newest popup is the Canvas's last child, and its children are the five rows.
        return GameObject.Find("Canvas").transform.Cast<Transform>().Last().Cast<Transform>().Select(row => row.GetComponent<TextMeshProUGUI>().text).ToArray();
    }

    [Fact]
    public void ScoreDoublesSameColoursAndCombosOnRepeatedSkewers()
    {
        EnterGame();
        var (red, white, green) = (DangoColor.red, DangoColor.white, DangoColor.green);
        // Each dango scores 50 at ×1.0; repeating the same colours doubles the multiplier, 150
        // then 300 then 600, and a new combination drops it back to ×1.0.
        Assert.Equal(new[] { "50", "50", "50", "×1.0", "150" }, Score(red, white, green));
        Assert.Equal(new[] { "50", "50", "50", "×2.0", "300" }, Score(red, white, green));
        Assert.Equal(new[] { "50", "50", "50", "×4.0", "600" }, Score(red, white, green));
        // A colour that occurs twice scores 100 for each, adjacent or not: 100 + 100 + 50 = 250.
        Assert.Equal(new[] { "100", "100", "50", "×1.0", "250" }, Score(red, red, white));
        Assert.Equal(new[] { "100", "100", "50", "×2.0", "500" }, Score(red, red, white));
        Assert.Equal(new[] { "100", "50", "100", "×1.0", "250" }, Score(red, white, red));
        // Empty slots give empty rows and add nothing.
        Assert.Equal(new[] { "50", "", "", "×1.0", "50" }, Score(green));
    }

    [Fact]
    public void SkewerIgnoresSkeweredDangoAndAnyBeyondItsSlots()
    {
        var dangos = Enumerable.Range(0, 4).Select(i => new GameObject("Test dango", typeof(DangoManager))).ToArray();
        Run("press 540 300");
        var first = Roots("Kushi").Last().GetComponent<KushiManager>();
        foreach (var dango in dangos) first.KushizashiDango(dango);
        // A skewer takes three dango, and the fourth is left off.
        Assert.Equal(dangos.Take(3).Reverse().Select(d => d.GetComponent<DangoManager>()), first.GetDangoArray());
        Run("release 540 300", "press 540 300");
        var second = Roots("Kushi").Last().GetComponent<KushiManager>();
        // A dango already on a skewer is refused, while a free one is still taken.
        second.KushizashiDango(dangos[0]);
        Assert.Empty(second.GetDangoArray());
        second.KushizashiDango(dangos[3]);
        Assert.Single(second.GetDangoArray());
    }
}
