/*
 * Checks the game's rules inside the test process rather than through the start program: stage
 * progress, the screen stack, the season carousel, story start, swipes and the typewriter text.
 * StageMgr, StoryMgr and Game are shared singletons, so tests that change their state put it back.
 * The stub PlayerPrefs writes to the working directory, which the module initializer moves to a
 * new temporary folder before any test runs. Engine.Frame advances the scene by one frame where a
 * test needs Update or Start to run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using IcePuzzle;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The objects the game's rules need in this process, made as the start program makes them.</summary>
internal static class TestScene
{
    /// <summary>Prefs go to a fresh folder of the test run's own.</summary>
    [ModuleInitializer]
    internal static void UseFreshFolder()
    {
        // The module initializer runs before any code in the test assembly, so every PlayerPrefs
        // read and write of the run uses this folder. The "N" format gives the Guid as 32 digits
        // without hyphens.
        var folder = Path.Combine(Path.GetTempPath(), "icepuzzle-rules-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Directory.SetCurrentDirectory(folder);
    }

    internal static void Audio()
    {
        // An AudioMgr is added only when none exists, so repeated calls share one.
        if (AudioMgr.GetInstance() == null)
        {
            new GameObject("AudioMgr").AddComponent<AudioMgr>();
        }
    }

    /// <summary>Runs body on the seasons, then puts back their progress and challenge flags.</summary>
    internal static void WithSeasons(Action<List<StageData>> body)
    {
        // The flags are saved before body runs and restored in finally, so a failing assertion
        // still leaves the seasons as the other tests expect them. Restoring by index assumes
        // GetAllStageData returns the same list in the same order.
        var seasons = StageMgr.GetInstance().GetAllStageData();
        var saved = seasons.ConvertAll(s => (s.PassCount, s.m_IsChallenge));
        try
        {
            body(seasons);
        }
        finally
        {
            for (int i = 0; i < seasons.Count; i++)
            {
                (seasons[i].PassCount, seasons[i].m_IsChallenge) = saved[i];
            }
        }
    }

    /// <summary>A canvas of its own with the six screens.</summary>
    internal static UIMgr Screens()
    {
        Audio();
        // The canvas stays inactive while the UIMgr is added and m_UiLists is filled, and it is
        // activated only once the list is complete.
        var canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        var mgr = canvas.AddComponent<UIMgr>();
        mgr.m_UiLists = new List<UIConfigData>();
        foreach (var (name, prefab, type) in new[]
        {
            (UiNames.eMainUi, "MainUI", UiType.eWindow), (UiNames.eSelectionUI, "SelectionUI", UiType.eWindow),
            (UiNames.eGameUI, "GameUI", UiType.eWindow), (UiNames.eHowToPlayUI, "HowToPlayUI", UiType.ePop),
        })
        {
            mgr.m_UiLists.Add(new UIConfigData { m_UiName = name, m_Prefab = Resources.Load<GameObject>("Prefabs/UI/" + prefab), m_UiType = type });
        }
        canvas.SetActive(true);
        return mgr;
    }
}

public class StageProgressTests
{
    /// <summary>
    /// This is the process-wide instance, so saved progress written here stays in the run's
    /// PlayerPrefs file.
    /// </summary>
    private readonly StageMgr m_Stages = StageMgr.GetInstance();

    [Fact]
    public void ProgressIsSavedOnlyForTheNextLevelInOrder()
    {
        // SaveStage accepts only the level right after the current count. Skipping ahead by two
        // and saving an earlier count both leave PassCount unchanged, and only the accepted save
        // reaches PlayerPrefs.
        var season = m_Stages.GetOneStageData(3);
        int passed = season.PassCount;
        m_Stages.SaveStage(3, passed + 2);
        Assert.Equal(passed, season.PassCount);
        m_Stages.SaveStage(3, passed + 1);
        Assert.Equal(passed + 1, season.PassCount);
        Assert.Equal(passed + 1, PlayerPrefs.GetInt("PELVILIA_Game_LifeJourney_Stage_3"));
        m_Stages.SaveStage(3, passed);
        Assert.Equal(passed + 1, season.PassCount);
    }

    [Fact]
    public void NextLevelStaysInTheSeasonThenCrossesAndStopsAfterTheLast()
    {
        // Level 5 is followed by level 6 of the same season, and level 30 by level 1 of the next
        // season. After the last season's level 30 the result stays 4-30.
        m_Stages.GetNextStageId(1, 5, out int big, out int small);
        Assert.Equal((1, 6), (big, small));
        m_Stages.GetNextStageId(1, 30, out big, out small);
        Assert.Equal((2, 1), (big, small));
        m_Stages.GetNextStageId(4, 30, out big, out small);
        Assert.Equal((4, 30), (big, small));
    }

    [Fact]
    public void FurthestSeasonFollowsPassedSeasonsAndSkipsChallenges()
    {
        TestScene.WithSeasons(seasons =>
        {
            // With no progress the index is 0, also for a new StageMgr made through its non-public
            // constructor (the true argument lets Activator use it). A full season 1 gives 1, a
            // partial season 2 keeps 1, a full season 2 gives 2, and flagging season 3 as a
            // challenge brings it back to 1.
            seasons.ForEach(s => s.PassCount = 0);
            Assert.Equal(0, m_Stages.GetCurMaxStageIndex());
            Assert.Equal(0, ((StageMgr)Activator.CreateInstance(typeof(StageMgr), true)).GetCurMaxStageIndex());
            seasons[0].PassCount = 30;
            Assert.Equal(1, m_Stages.GetCurMaxStageIndex());
            seasons[1].PassCount = 3;
            Assert.Equal(1, m_Stages.GetCurMaxStageIndex());
            seasons[1].PassCount = 30;
            Assert.Equal(2, m_Stages.GetCurMaxStageIndex());
            seasons[2].m_IsChallenge = true;
            Assert.Equal(1, m_Stages.GetCurMaxStageIndex());
        });
    }
}

public class ScreenStackTests
{
    [Fact]
    public void WindowReusesTheOneBelowAndDestroysWhatWasAbove()
    {
        // Game covers the grid. Showing the grid again returns the same instance and destroys the
        // game.
        var mgr = TestScene.Screens();
        var main = mgr.Show(UiNames.eMainUi);
        var grid = mgr.Show(UiNames.eSelectionUI);
        var game = mgr.Show(UiNames.eGameUI);
        Assert.False(grid.gameObject.activeSelf);
        Assert.Same(grid, mgr.Show(UiNames.eSelectionUI));
        // Compared with == so that, as with Unity's Object, a destroyed object counts as null.
        Assert.True(game == null);
        Assert.True(grid.gameObject.activeSelf);
        Assert.False(main.gameObject.activeSelf);
    }

    [Fact]
    public void PopupStaysOverTheWindowAndOnlyTheTopCloses()
    {
        // The popup leaves the window below it active. Closing the window beneath it does nothing,
        // because only the top closes; closing the popup destroys it, and going back leaves the
        // main window shown.
        var mgr = TestScene.Screens();
        var main = mgr.Show(UiNames.eMainUi);
        var help = mgr.Show(UiNames.eHowToPlayUI);
        Assert.True(main.gameObject.activeSelf);
        mgr.Close(main);
        Assert.True(main != null);
        mgr.Close(help);
        Assert.True(help == null);
        mgr.GoBack();
        Assert.True(main != null && main.gameObject.activeSelf);
    }
}

public class CarouselTests
{
    [Fact]
    public void PagesSkipAChallengeSeasonAndLockTheSeasonsAfterItByTheirOwnPlace()
    {
        TestScene.WithSeasons(seasons =>
        {
            // Season 2 is made a challenge and season 4 has no progress; one frame lets the main
            // screen build its pages before they are read.
            seasons[1].m_IsChallenge = true;
            seasons[2].PassCount = 5;
            seasons[3].PassCount = 0;
            var main = TestScene.Screens().Show(UiNames.eMainUi);
            Engine.Frame();
            var content = main.GetNode("gb_ScrollStage").GetComponent<SmartScrollRect>().content;
            var pages = Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i));
            // The challenge season has no page. Of seasons 1, 3 and 4, only season 4, after season
            // 3 with 5 of 30, is locked.
            Assert.Equal(new[] { "si_page_image_bg_1", "si_page_image_bg_3", "si_page_image_bg_4" }, pages.Select(p => p.GetComponent<Image>().sprite.name));
            Assert.Equal(new[] { false, false, true }, pages.Select(p => p.Find("gb_Image_Lock").gameObject.activeSelf));
        });
    }
}

public class StoryTests
{
    [Fact]
    public void NothingPlaysWithoutAStoryOrItsDialogsAndTheCallbackRunsAtOnce()
    {
        int called = 0;
        // Level 1-2 has no start story, so PlayStory returns false and runs the callback at once.
        // Level 1-1 has no end story, and no callback is given.
        Assert.False(StoryMgr.GetInstance().PlayStory(1, 2, eTriTiming.StageStart, () => called++));
        Assert.False(StoryMgr.GetInstance().PlayStory(1, 1, eTriTiming.StageEnd));
        // The private story data is read through reflection, and its dialogs are emptied so that
        // level 1-5's story has nothing to show. The finally block puts them back for other tests.
        var data = (GameStoryData)typeof(StoryMgr).GetField("m_StoryData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(StoryMgr.GetInstance());
        var dialogs = data.Dialogs;
        data.Dialogs = new Dictionary<int, ConfigDialogData>();
        try
        {
            Assert.False(StoryMgr.GetInstance().PlayStory(1, 5, eTriTiming.StageStart, () => called++));
        }
        finally
        {
            data.Dialogs = dialogs;
        }
        // Both callbacks ran even though no story played.
        Assert.Equal(2, called);
    }
}

public class SwipeTests
{
    private readonly GameTouch m_Touch = new GameTouch();
    /// <summary>
    /// The path logic of the shared Game instance, so each swipe rebuilds its board and destroys it
    /// afterwards.
    /// </summary>
    private readonly GamePathLogic m_Logic = Game.GetInstance().m_PathLogic;

    /// <summary>Swipes on a 3 by 3 board of ice from its middle; gives where the piece is sent.</summary>
    private string Swipe(Vector2 from, Vector2 to, bool began = true, int moved = 2)
    {
        TestScene.Audio();
        // The platform is set to Android so that touches are read; the end of Swipe sets it back
        // to the stub's default.
        Application.platform = RuntimePlatform.Android;
        m_Logic.m_Cubes = new BaseCube[3, 3];
        for (int x = 0; x < 3; x++)
        {
            for (int y = 0; y < 3; y++)
            {
                m_Logic.m_Cubes[x, y] = ResourceLoader.LoadCube(1, "EmptyCube").GetComponent<BaseCube>();
                m_Logic.m_Cubes[x, y].Init(x, y);
            }
        }
        m_Logic.CurLocateCube = m_Logic.m_Cubes[1, 1];
        Game.GetInstance().CurPlayer = new GameObject("Player").AddComponent<Player>();
        Game.GetInstance().Resume();
        // The Began touch is at from, and every later phase (Moved repeated moved times, then
        // Ended) is at to, each one fed in its own frame with a 0.02 second step.
        var phases = (began ? new[] { TouchPhase.Began } : new TouchPhase[0]).Concat(Enumerable.Repeat(TouchPhase.Moved, moved)).Append(TouchPhase.Ended);
        foreach (var phase in phases)
        {
            Input.PutTouch(new Touch { position = phase == TouchPhase.Began ? from : to, phase = phase });
            m_Touch.Update(0.02f);
            Engine.Frame();
        }
        Game.GetInstance().Pause();
        string at = m_Logic.CurLocateCube.CoordX + "," + m_Logic.CurLocateCube.CoordY;
        m_Logic.DestroyCubes();
        Application.platform = RuntimePlatform.WindowsEditor;
        return at;
    }

    [Fact]
    public void TheSwipesMainAxisDecidesATieAndNoOffsetGoUpAndATouchWithoutStartDoesNothing()
    {
        // (30, -40) has the larger change on y, so it goes down to y 0; (-60, -20) goes left. The
        // (40, 40) tie and a zero offset both go up to y 2. Without Began the piece stays in the
        // middle.
        Assert.Equal("1,0", Swipe(new Vector2(300, 300), new Vector2(330, 260)));
        Assert.Equal("0,1", Swipe(new Vector2(300, 300), new Vector2(240, 280)));
        Assert.Equal("1,2", Swipe(new Vector2(300, 300), new Vector2(340, 340)));
        Assert.Equal("1,2", Swipe(new Vector2(300, 300), new Vector2(300, 300)));
        Assert.Equal("1,1", Swipe(new Vector2(300, 300), new Vector2(500, 300), false));
    }

    [Fact]
    public void AFingerThatKeepsMovingAfterItsSwipeLeavesTheNextTouchItsOwnTime()
    {
        // A swipe with four Moved frames goes right. The next touch, with one Moved frame and a
        // one-pixel offset, is expected to leave the piece in the middle.
        Assert.Equal("2,1", Swipe(new Vector2(300, 300), new Vector2(400, 300), moved: 4));
        Assert.Equal("1,1", Swipe(new Vector2(300, 300), new Vector2(300, 301), moved: 1));
    }
}

public class TypewriterTests
{
    [Fact]
    public void TextIsRevealedACharacterAtATimeThenWholeAndStopFinishesAtOnce()
    {
        TestScene.Audio();
        var go = new GameObject("gb_Text_Str");
        // The text and the writer are added while the object is inactive and are enabled together.
        go.SetActive(false);
        var text = go.AddComponent<Text>();
        var writer = go.AddComponent<UITextTypeWritterEffect>();
        go.SetActive(true);
        writer.Play("abc");
        var seen = new List<string>();
        // Only changes of the text are recorded over 12 frames: empty first, then one more
        // character each time until the whole string shows.
        for (int i = 0; i < 12; i++)
        {
            Engine.Frame();
            if (seen.Count == 0 || seen[seen.Count - 1] != text.text)
            {
                seen.Add(text.text);
            }
        }
        Assert.Equal(new[] { "", "a", "ab", "abc" }, seen);
        writer.Play("xyz");
        // Three frames into a new string, only its first character shows, and Stop then shows the
        // whole string at once.
        for (int i = 0; i < 3; i++)
        {
            Engine.Frame();
        }
        Assert.Equal("x", text.text);
        writer.Stop();
        Assert.Equal("xyz", text.text);
        UnityEngine.Object.DestroyImmediate(go);
    }
}

/// <summary>Rules whose state lives in statics set at the start, so each runs in a start program of its own.</summary>
public class StartRuleTests
{
    [Fact]
    public void CameraOnATallerScreenIsCutAtTopAndBottom()
    {
        // 1080 by 2400 is 0.45 wide per unit of height, against about 0.5622 for 768 by 1366. The
        // expected height is 0.45 / 0.5622 = 0.8004, with (1 - 0.8004) / 2 = 0.0998 cut at the
        // bottom.
        Assert.Contains("Camera(fov 68.3, rect 0 0.0998 1 0.8004)", new StartProgram().Run("look", "--screen", "1080x2400")[0]);
    }

    [Fact]
    public void GridOfAPassedSeasonShowsTheLastLevelAndOpensEveryOne()
    {
        // With all 30 levels passed, the grid title stays at 30, every cell shows a passed mark,
        // and the last cell (the third of row 10) opens level 1-30.
        var screens = new StartProgram(StartProgram.Passed(1, 30)).Run("click gb_Button_cell_start;look;click gb_cell_3 10;look");
        Assert.Contains("gb_TitleText Text(\"30\")", screens[0]);
        Assert.Equal(30, System.Text.RegularExpressions.Regex.Matches(screens[0], "gb_RawImage_passed").Count);
        Assert.DoesNotContain("gb_RawImage_lock", screens[0]);
        Assert.Contains("gb_Text_Title Text(\"1-30\")", screens[1]);
    }
}
