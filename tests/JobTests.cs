/*
 * Plays the game through StartProgram with command strings of clicks, drags, keys, touches and
 * waits, and checks the text that each "look" returns; Run gives one screen string per look, in
 * order. The constructor seeds saved progress from StartProgram.Passed text, and an instance that
 * is run again keeps what earlier runs saved, which the music, language and progress tests depend
 * on. Two helpers build long command strings: one clicks through a story by its number of lines,
 * and one turns a level's stored solution into key presses, each followed by a wait long enough
 * for the piece to stop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// One test a job of the game, each played through the start program in a fresh folder.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Counts non-overlapping literal matches; Regex.Escape keeps the parentheses in parts such as
    /// "Cell(Clone) Image(si_page_image_bg_" from being read as regex groups.
    /// </summary>
    private static int Count(string screen, string part)
    {
        return Regex.Matches(screen, Regex.Escape(part)).Count;
    }

    /// <summary>The lines of the stories before levels and after each season's last one.</summary>
    private static readonly Dictionary<string, int> s_StoryLines = new Dictionary<string, int>
    {
        { "1-1", 7 }, { "1-5", 2 }, { "1-9", 2 }, { "1-24", 3 }, { "1-end", 8 }, { "2-1", 1 }, { "2-6", 4 }, { "2-16", 3 }, { "2-end", 4 },
        { "3-1", 5 }, { "3-16", 6 }, { "3-end", 4 }, { "4-1", 2 }, { "4-16", 2 }, { "4-26", 4 }, { "4-end", 9 },
    };

    /// <summary>
    /// One click on Button_Mask per line of the story, found in s_StoryLines by "season-level" or
    /// "season-end"; a story not in the table gives GetValueOrDefault's 0 and so an empty string.
    /// For example, "1-5" gives two clicks and "1-2" gives none.
    /// </summary>
    private static string ClickThroughStory(string story)
    {
        return string.Concat(Enumerable.Repeat(";click Button_Mask", s_StoryLines.GetValueOrDefault(story)));
    }

    /// <summary>
    /// A level's winning moves (tests/Data/solutions.txt: a key letter and the tiles the move
    /// crosses), each followed by the time the piece takes.
    /// </summary>
    private static string Solve(string level)
    {
        // The solutions file is read from the Data folder next to the test binaries. The trailing
        // space in the prefix keeps "1-3" from matching a line for "1-30", and First throws if no
        // line matches.
        var line = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "Data", "solutions.txt")).First(l => l.StartsWith(level + " "));
        // A move letter other than U, D, L or R makes the lookup below throw KeyNotFoundException.
        var keys = new Dictionary<char, string> { { 'U', "up" }, { 'D', "down" }, { 'L', "left" }, { 'R', "right" } };
        // Each token after the level name is a letter and a tile count, and the wait is 0.55 per
        // tile plus 0.2. For example, "R1" gives ";key right;wait 0.75". The invariant culture
        // writes the decimal point as "." on every machine.
        return string.Concat(line.Split(' ').Skip(1).Select(m =>
            ";key " + keys[m[0]] + ";wait " + (0.55f * int.Parse(m.Substring(1)) + 0.2f).ToString(CultureInfo.InvariantCulture)));
    }

    [Fact]
    public void StartShowsFourSeasonPagesLocksAndIconsWithTheCameraFitted()
    {
        // With no prefs only season 1 is open, so three of the four pages are locked and the
        // language and music icons show their defaults, CN and on. The default screen is 768 by
        // 1366 (about 0.5622 wide per unit of height). On 1080 by 1920 (0.5625) the expected rect
        // keeps that proportion: width 0.5622 / 0.5625 gives 0.9995, with the 0.0002 left over on
        // each side.
        var screen = new StartProgram().Run("look")[0];
        Assert.Equal(4, Count(screen, "Cell(Clone) Image(si_page_image_bg_"));
        Assert.Equal(3, Count(screen, "gb_Image_Lock"));
        Assert.Contains("gb_Button_Lan Image(cm_icon_lan_CN)", screen);
        Assert.Contains("gb_Button_Audio Image(cm_icon_audio_on)", screen);
        Assert.Contains("Camera(fov 68.3, rect 0 0 1 1)", screen);
        Assert.Contains("Camera(fov 68.3, rect 0.0002 0 0.9995 1)", new StartProgram().Run("look", "--screen", "1080x1920")[0]);
    }

    [Fact]
    public void DraggingTheCarouselSnapsToAPageAndShowsItsBackground()
    {
        // Seasons 1 and 2 passed open three pages. The asserted positions put page 1 at x -384 and
        // each following page 192 further left. A drag of -200 is expected to settle on -576, page
        // 2, and a drag of 150 back is expected to settle on -384.
        var screens = new StartProgram(StartProgram.Passed(1, 30) + StartProgram.Passed(2, 30)).Run("drag gb_ScrollStage -200;look;drag gb_ScrollStage 150;look;"
            + "drag gb_ScrollStage -384;click gb_Button_cell_start;click Button_Back;drag gb_ScrollStage 384;look");
        Assert.Contains("Content pos (-576, -300)", screens[0]);
        Assert.Contains("gb_Image_BG Image(bg_stage_bg_2)", screens[0]);
        Assert.Contains("Content pos (-384, -300)", screens[1]);
        Assert.Contains("gb_Image_BG Image(bg_stage_bg_1)", screens[1]);
        // Shown again at page 3, where not all four cells are made, the carousel still drags.
        Assert.Contains("Content pos (-384, -300)", screens[2]);
    }

    [Fact]
    public void StartButtonOpensTheGridOfThePageShownUnlessItIsLocked()
    {
        // Only season 1 is passed, so the page two steps on (-384) is season 3. Start does nothing
        // there, and 192 back is page 2, whose season is open.
        var screens = new StartProgram(StartProgram.Passed(1, 30))
            .Run("drag gb_ScrollStage -384;click gb_Button_cell_start;look;drag gb_ScrollStage 192;click gb_Button_cell_start;look");
        Assert.DoesNotContain("SelectionUI", screens[0]);
        Assert.Contains("gb_RawImage_bg Image(bg_ui_bg_2)", screens[1]);
    }

    [Fact]
    public void LevelGridMarksPassedAndLockedLevelsAndGoesBack()
    {
        // "gb_cell_3 3" is the third gb_cell_3, which at three cells a row is level 9. With four
        // levels passed it is locked, so no GameUI opens.
        var screens = new StartProgram(StartProgram.Passed(1, 4)).Run("click gb_Button_cell_start;look;click gb_cell_3 3;look;click Button_Back;look");
        // All 30 level ids appear in order, in 10 rows of three cells.
        var ids = Regex.Matches(screens[0], "gb_Text_id Text\\(\"(\\d+)\"\\)").Select(m => int.Parse(m.Groups[1].Value));
        Assert.Equal(Enumerable.Range(1, 30), ids);
        Assert.Equal(10, Count(screens[0], "Row(Clone)"));
        // The grid title shows the next level to play: level 5 after four passes. The 25 locks
        // cover levels 6 to 30.
        Assert.Contains("gb_TitleText Text(\"5\")", screens[0]);
        Assert.Equal(4, Count(screens[0], "gb_RawImage_passed"));
        Assert.Equal(25, Count(screens[0], "gb_RawImage_lock"));
        Assert.DoesNotContain("GameUI", screens[1]);
        Assert.Contains("MainUI(Clone)", screens[2]);
        Assert.DoesNotContain("SelectionUI", screens[2]);
    }

    [Fact]
    public void MusicSwitchIsShownAppliedAndKept()
    {
        // The same program runs twice, so the second run starts with the music switched off by the
        // first run and turns it back on.
        var program = new StartProgram();
        var first = program.Run("look;click gb_Button_Audio;look");
        Assert.Contains("AudioMgr AudioSource(none, playing)", first[0]);
        Assert.Contains("gb_Button_Audio Image(cm_icon_audio_off)", first[1]);
        Assert.Contains("AudioMgr AudioSource(none, stopped)", first[1]);
        var again = program.Run("look;click gb_Button_Audio;look");
        Assert.Contains("gb_Button_Audio Image(cm_icon_audio_off)", again[0]);
        Assert.Contains("AudioMgr AudioSource(none, stopped)", again[0]);
        Assert.Contains("gb_Button_Audio Image(cm_icon_audio_on)", again[1]);
        Assert.Contains("AudioMgr AudioSource(none, playing)", again[1]);
    }

    [Fact]
    public void LanguageSwitchIsShownAndKept()
    {
        // The English choice made in the first run survives into the second run, where the rules
        // text is in English. Switching again there brings CN back.
        var program = new StartProgram();
        Assert.Contains("gb_Button_Lan Image(cm_icon_lan_EN)", program.Run("click gb_Button_Lan;look")[0]);
        var again = program.Run("look;click Button_HowToPlay;look;click Button_Back;click gb_Button_Lan;look");
        Assert.Contains("gb_Button_Lan Image(cm_icon_lan_EN)", again[0]);
        Assert.Contains("Text_Rule Text(\"Press", again[1]);
        Assert.Contains("gb_Button_Lan Image(cm_icon_lan_CN)", again[2]);
    }

    [Fact]
    public void HowToPlayOpensAndCloses()
    {
        var screens = new StartProgram().Run("click Button_HowToPlay;look;click Button_Back;look");
        Assert.Contains("Text_Rule Text(\"按方向键", screens[0]);
        Assert.DoesNotContain("HowToPlayUI", screens[1]);
        Assert.Contains("MainUI(Clone)", screens[1]);
    }

    [Fact]
    public void PassAllOpensEverySeason()
    {
        var program = new StartProgram();
        // --pass-all writes every season as fully passed. Trim means only the text, without
        // leading or trailing whitespace, must appear in the prefs.
        var screen = program.Run("look", "--pass-all")[0];
        Assert.Equal(0, Count(screen, "gb_Image_Lock"));
        Assert.Contains(StartProgram.Passed(4, 30).Trim(), program.Prefs);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void EveryLevelOfASeasonIsWonByItsTileRules(int season)
    {
        // Every earlier season is stored as fully passed so that this season's first level can be
        // opened.
        var prefs = new StringBuilder();
        for (int s = 1; s < season; s++)
        {
            prefs.Append(StartProgram.Passed(s, 30));
        }
        var program = new StartProgram(prefs.ToString());
        var commands = new StringBuilder(StartProgram.Open(season, 1));
        // For each level: click through the level's start story (if any), play its solution, then
        // look at the result dialog and press Play for the next level. After level 30 the
        // season-end story is clicked through before the look, which gives exactly 30 screens.
        for (int level = 1; level <= 30; level++)
        {
            commands.Append(ClickThroughStory(season + "-" + level)).Append(Solve(season + "-" + level));
            commands.Append(level == 30 ? ClickThroughStory(season + "-end") + ";look" : ";look;click Button_Play");
        }
        var screens = program.Run(commands.ToString());
        Assert.Equal(30, screens.Length);
        for (int level = 1; level <= 30; level++)
        {
            Assert.Contains("gb_Text_Title Text(\"" + season + "-" + level + "\")", screens[level - 1]);
            Assert.Contains("gb_Text_Title Text(\"过关了\")", screens[level - 1]);
        }
        // The last screen has no StoryUI left, so the click counts in s_StoryLines matched the
        // season-end story.
        Assert.DoesNotContain("StoryUI", screens[29]);
        Assert.Contains(StartProgram.Passed(season, 30), program.Prefs);
    }

    [Fact]
    public void LevelShowsItsTitleBackgroundsCenteredBoardAndThePlayerOnTheStart()
    {
        // Level 2 is open after one pass. The asserted tile positions fit a 5 by 4 board centred
        // on the origin with 100 between tiles. For example, tile 1_2 is at ((1-2)*100,
        // (2-1.5)*100) = (-100, 50), where the player stands on the start tile.
        var screen = new StartProgram(StartProgram.Passed(1, 1)).Run("click gb_Button_cell_start;click gb_cell_2;look")[0];
        Assert.Contains("gb_Text_Title Text(\"1-2\")", screen);
        Assert.Contains("gb_Image_Bg Image(bg_stage_bg_1)", screen);
        Assert.Contains("gb_Image_Sec_Bg Image(bg_ui_game_sec_bg_1)", screen);
        Assert.Contains("gb_Image_Stage Image(bg_ui_game_little_bg_1) scale (0.65, 0.65, 1)", screen);
        Assert.Contains("0_3 EmptyCube pos (-200, 150)", screen);
        Assert.Contains("4_0 EmptyCube pos (200, -150)", screen);
        Assert.Contains("1_2 StartCube pos (-100, 50)", screen);
        Assert.Contains("Player(Clone) Player pos (-100, 50)", screen);
    }

    [Fact]
    public void StoryTypesEachLineInTheLanguageWhileInputWaitsAndMovesOnPerClick()
    {
        var screens = new StartProgram().Run("click gb_Button_cell_start;click gb_cell_1;key right;wait 3;look;click Button_Mask;wait 3;look"
            + ";click Button_Mask;click Button_Mask;click Button_Mask;click Button_Mask;click Button_Mask;look;click Button_Mask;key right;wait 1.5;look");
        Assert.Contains("gb_Text_Role Text(\"你\")", screens[0]);
        Assert.Contains("gb_Text_Str Text(\"这是哪儿？我又到了什么新的地方吗？希望在这里能找到答案，往前看看吧。\")", screens[0]);
        Assert.Contains("Player(Clone) Player pos (-50, 50)", screens[0]);
        Assert.Contains("gb_Text_Role Text(\"他\")", screens[1]);
        Assert.Contains("StoryUI(Clone)", screens[2]);
        Assert.DoesNotContain("StoryUI", screens[3]);
        Assert.Contains("gb_Text_Title Text(\"过关了\")", screens[3]);
        // In English, after 6 seconds without clicks, the first line is already typed.
        var english = new StartProgram().Run("click gb_Button_Lan;click gb_Button_cell_start;click gb_cell_1;wait 6;look")[0];
        Assert.Contains("gb_Text_Role Text(\"You\")", english);
        Assert.Contains("gb_Text_Str Text(\"Where is this ?", english);
        // F1 on the start screen brings up a story that a single click closes.
        var tried = new StartProgram().Run("key f1;look;click Button_Mask;look");
        Assert.Contains("StoryUI(Clone)", tried[0]);
        Assert.DoesNotContain("StoryUI", tried[1]);
    }

    [Fact]
    public void ArrowKeysMoveThePiece()
    {
        // From (-100, 50) one right press slides the piece three tiles, to x 200, the right edge;
        // the press down then wins.
        var screens = new StartProgram(StartProgram.Passed(1, 1)).Run("click gb_Button_cell_start;click gb_cell_2;key right;wait 1.5;look;key down;wait 2;look");
        Assert.Contains("Player(Clone) Player pos (200, 50)", screens[0]);
        Assert.Contains("gb_Text_Title Text(\"过关了\")", screens[1]);
    }

    [Fact]
    public void SwipesMoveThePieceOnAPhoneByTheirMainAxis()
    {
        // On Android the arrow key is ignored and the piece stays on the start tile. The first
        // swipe moves 200 across and 40 up, so it goes right. The second moves 20 across and 300
        // down, so it goes down.
        var screens = new StartProgram(StartProgram.Passed(1, 1)).Run(
            "click gb_Button_cell_start;click gb_cell_2;key right;wait 1.5;look;touch 300 600 500 640;wait 1.5;look;touch 300 600 320 300;wait 2;look",
            "--platform", "Android");
        Assert.Contains("Player(Clone) Player pos (-100, 50)", screens[0]);
        Assert.Contains("Player(Clone) Player pos (200, 50)", screens[1]);
        Assert.Contains("gb_Text_Title Text(\"过关了\")", screens[2]);
    }

    [Fact]
    public void WinSavesProgressPlaysTheSeasonEndStoryShowsTheDialogAndPlayGoesOn()
    {
        // Level 30 is the third cell of the tenth row. The first look comes before the season-end
        // story is clicked through, so it shows story text and no controls.
        var program = new StartProgram(StartProgram.Passed(1, 29));
        var screens = program.Run("click gb_Button_cell_start;click gb_cell_3 10" + Solve("1-30") + ";look" + ClickThroughStory("1-end") + ";look;click Button_Play;look");
        Assert.Contains("gb_Text_Str Text(\"", screens[0]);
        Assert.DoesNotContain("OperationUI", screens[0]);
        Assert.Contains("gb_Text_Title Text(\"过关了\")", screens[1]);
        Assert.Contains("gb_RawImage_play RawImage", screens[1]);
        Assert.DoesNotContain("gb_RawImage_replay", screens[1]);
        Assert.Contains("gb_RawImage_Audio_On", screens[1]);
        Assert.Contains("SoundClip AudioSource(ice_audio_click_effect_win, playing)", screens[1]);
        Assert.Contains(StartProgram.Passed(1, 30), program.Prefs);
        Assert.Contains("gb_Text_Title Text(\"2-1\")", screens[2]);
        Assert.Contains("StoryUI(Clone)", screens[2]);
    }

    [Fact]
    public void TrapLosesAndReplayRestartsTheLevelWithoutItsStory()
    {
        // Level 9 (the third cell of row 3) is lost by moving up. Replay restarts it at its start
        // tile without showing its story again, and the saved progress stays at 8.
        var program = new StartProgram(StartProgram.Passed(1, 8));
        var screens = program.Run("click gb_Button_cell_start;click gb_cell_3 3" + ClickThroughStory("1-9") + ";key up;wait 1.5;look;click Button_Play;look");
        Assert.Contains("gb_Text_Title Text(\"失败了\")", screens[0]);
        Assert.Contains("gb_RawImage_replay RawImage", screens[0]);
        Assert.DoesNotContain("gb_RawImage_play ", screens[0]);
        Assert.Contains("SoundClip AudioSource(ice_audio_click_effect_lose, playing)", screens[0]);
        Assert.Contains("gb_Text_Title Text(\"1-9\")", screens[1]);
        Assert.Contains("Player(Clone) Player pos (-50, -50)", screens[1]);
        Assert.DoesNotContain("OperationUI", screens[1]);
        Assert.DoesNotContain("StoryUI", screens[1]);
        Assert.Contains(StartProgram.Passed(1, 8), program.Prefs);
    }

    [Fact]
    public void ResultDialogGoesHomeToTheGridWithNewMarksAndSwitchesMusic()
    {
        // The dialog's music button stops the music. Choose returns to a grid whose next level is
        // 2, with one passed mark. Home leaves both the board and the grid.
        var screens = new StartProgram().Run("click gb_Button_cell_start;click gb_cell_1" + ClickThroughStory("1-1") + Solve("1-1")
            + ";click Button_Audio;look;click Button_Choose;look;click gb_cell_2" + Solve("1-2") + ";click Button_Home;look");
        Assert.Contains("gb_RawImage_Audio_Off RawImage", screens[0]);
        Assert.Contains("AudioMgr AudioSource(none, stopped)", screens[0]);
        Assert.Contains("gb_TitleText Text(\"2\")", screens[1]);
        Assert.Equal(1, Count(screens[1], "gb_RawImage_passed"));
        Assert.DoesNotContain("GameUI", screens[1]);
        Assert.Contains("MainUI(Clone)", screens[2]);
        Assert.DoesNotContain("GameUI", screens[2]);
        Assert.DoesNotContain("SelectionUI", screens[2]);
    }

    [Fact]
    public void BoardButtonsRestartReturnAndAdOnlyLogs()
    {
        // Restart puts the piece back on the start tile, and the Ad button must leave the dump
        // unchanged up to the first "AudioMgr ". That text must be present, since IndexOf's -1
        // would make Substring throw.
        var screens = new StartProgram(StartProgram.Passed(1, 1)).Run(
            "click gb_Button_cell_start;click gb_cell_2;key right;wait 1.5;click Button_ReStart;look;click Button_Ad;look;click Button_Return;look");
        Assert.Contains("Player(Clone) Player pos (-100, 50)", screens[0]);
        Func<string, string> board = screen => screen.Substring(0, screen.IndexOf("AudioMgr "));
        Assert.Equal(board(screens[0]), board(screens[1]));
        Assert.Contains("SelectionUI(Clone)", screens[2]);
        Assert.DoesNotContain("GameUI", screens[2]);
    }

    [Fact]
    public void ProgressIsKeptAcrossRestartsAndASeasonOpensAfterThePreviousThirty()
    {
        // Finishing season 1 leaves two locks, and a new run of the same program still shows two.
        // One page on (-192) now opens season 2's grid.
        var program = new StartProgram(StartProgram.Passed(1, 29));
        var home = program.Run("click gb_Button_cell_start;click gb_cell_3 10" + Solve("1-30") + ClickThroughStory("1-end") + ";click Button_Home;look")[0];
        Assert.Equal(2, Count(home, "gb_Image_Lock"));
        var again = program.Run("look;drag gb_ScrollStage -192;click gb_Button_cell_start;look");
        Assert.Equal(2, Count(again[0], "gb_Image_Lock"));
        Assert.Contains("gb_RawImage_bg Image(bg_ui_bg_2)", again[1]);
    }
}
