using System.Collections.Generic;
using System.Linq;
using IcePuzzle;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tile rules GamePathLogic and BaseCube apply, on boards of the game's own cube prefabs.
/// </summary>
public class TileRuleTests : System.IDisposable
{
    /// <summary>
    /// Maps each board letter to the cube prefab loaded for it; a letter missing here makes Board
    /// throw KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<char, string> s_Names = new Dictionary<char, string>
    {
        { 'S', "StartCube" }, { 'D', "DestCube" }, { 'E', "EmptyCube" }, { 'A', "DirectCube" }, { 'P', "ParkCube" },
        { 'T', "TrapCube" }, { 'O', "ObstacleCube" }, { 'F', "FourDirectCube" }, { 'G', "PortalCube" },
        { 'J', "JumpDirectCube" }, { 'j', "JumpEmptyCube" }, { 'R', "RotateDirectCube" }, { 'f', "FragileEmptyCube" }, { 'o', "OldDirectCube" },
    };

    /// <summary>
    /// Board casts an arrow's index in this string to Direction, so ^ gives (Direction)0, &lt;
    /// gives 1, v gives 2 and &gt; gives 3; the order must match the enum.
    /// </summary>
    private static readonly string s_Arrows = "^<v>";

    private readonly GamePathLogic m_Logic = Game.GetInstance().m_PathLogic;

    /// <summary>
    /// Lays out a season 4 board, top row first; a cell is a letter and, for arrows, one of ^ &lt; v &gt;.
    /// The piece stands on the start.
    /// </summary>
    private void Board(params string[] rows)
    {
        // Destroys a grid from an earlier Board call in the same test, so a test can lay out a
        // second board.
        if (m_Logic.m_Cubes != null)
        {
            m_Logic.DestroyCubes();
        }
        var cells = rows.Select(r => r.Split(' ')).ToArray();
        int w = cells[0].Length, h = cells.Length;
        m_Logic.m_Cubes = new BaseCube[w, h];
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                // Rows are written top first but y counts up from the bottom: in a two-row board,
                // y = 0 reads rows[1].
                string cell = cells[h - 1 - y][x];
                var cube = ResourceLoader.LoadCube(4, s_Names[cell[0]]).GetComponent<BaseCube>();
                // A cell without an arrow gets Direction.eUp.
                cube.Init(x, y, cell.Length > 1 ? (Direction)s_Arrows.IndexOf(cell[1]) : Direction.eUp);
                m_Logic.m_Cubes[x, y] = cube;
                if (cell[0] == 'S')
                {
                    m_Logic.CurLocateCube = cube;
                }
            }
        }
    }

    private List<PathUnit> Move(Vector2 direction)
    {
        var path = new List<PathUnit>();
        m_Logic.GeneratePath(direction, ref path);
        return path;
    }

    private static string Cells(List<PathUnit> path)
    {
        // Gives the coordinates of each path unit, e.g. "1,0 2,0"; none of the expected paths
        // below include the cell the move starts from.
        return string.Join(" ", path.Select(u => u.cube.CoordX + "," + u.cube.CoordY));
    }

    private string At()
    {
        return m_Logic.CurLocateCube.CoordX + "," + m_Logic.CurLocateCube.CoordY;
    }

    public void Dispose()
    {
        m_Logic.DestroyCubes();
    }

    [Fact]
    public void EndlessLoopGivesNoMoveAndEachNewPathGetsTheWholeBudget()
    {
        // The arrows at 1,0 and 2,0 point at each other, so the piece would bounce forever and the
        // path must be empty. The 200 alternating moves that follow must each still move, which
        // fails if a step limit carried over from one path to the next.
        Board("S A> A<");
        Assert.Empty(Move(Vector2.right));
        Board("S E E E E E E");
        for (int i = 0; i < 200; i++)
        {
            Assert.NotEmpty(Move(i % 2 == 0 ? Vector2.right : Vector2.left));
        }
    }

    [Fact]
    public void EmptyIceKeepsTheDirectionUntilTheBoardEdge()
    {
        Board("S E E");
        var path = Move(Vector2.right);
        Assert.Equal("1,0 2,0", Cells(path));
        Assert.Equal(GameWinLose.Gaming, path.Last().state);
        Assert.Equal("2,0", At());
        Assert.Empty(Move(Vector2.right));
    }

    [Fact]
    public void ArrowTurnsThePieceAndTheGoalWins()
    {
        // Rows are top first, so the arrow is at 1,0 and the goal at 1,1: the piece reaches the
        // arrow, turns up and wins on the goal.
        Board("E D",
              "S A^");
        var path = Move(Vector2.right);
        Assert.Equal("1,0 1,1", Cells(path));
        Assert.Equal(GameWinLose.Win, path.Last().state);
    }

    [Fact]
    public void ParkAndStartTilesStopThePiece()
    {
        Board("S E P E");
        Assert.Equal("1,0 2,0", Cells(Move(Vector2.right)));
        // From the park at 2,0 the piece moves left across 1,0 and stops on the start at 0,0.
        Assert.Equal("1,0 0,0", Cells(Move(Vector2.left)));
    }

    [Fact]
    public void TrapStopsThePieceAndLoses()
    {
        Board("S E T E");
        var path = Move(Vector2.right);
        Assert.Equal("1,0 2,0", Cells(path));
        Assert.Equal(GameWinLose.Lose, path.Last().state);
    }

    [Fact]
    public void ObstacleEndsThePathInFrontOfIt()
    {
        Board("S E O E");
        var path = Move(Vector2.right);
        Assert.Equal("1,0 2,0", Cells(path));
        // The path ends on the obstacle at 2,0, but the piece stays at 1,0 in front of it.
        Assert.Equal(CubeEnum.eObstacleCube, path.Last().cube.CubeId);
        Assert.Equal("1,0", At());
    }

    [Fact]
    public void FourWayTileTurnsRight()
    {
        Board("E E E",
              "S F E",
              "E E E");
        // Entering F at 1,1 while heading right turns the piece down to 1,0; from 1,0, heading up
        // into F turns it right to 2,1.
        Assert.Equal("1,1 1,0", Cells(Move(Vector2.right)));
        Assert.Equal("1,1 2,1", Cells(Move(Vector2.up)));
    }

    [Fact]
    public void JumpTilesSkipOneCellAndStayWhenTheLandingIsOffTheBoard()
    {
        Board("E E E E",
              "E E E E",
              "S j T E",
              "E E E J^");
        // S is at 0,1: the jump at 1,1 skips the trap at 2,1 and lands on 3,1. Moving down, the up
        // arrow at 3,0 jumps over 3,1 to 3,2 and the piece slides on to 3,3.
        Assert.Equal("1,1 3,1", Cells(Move(Vector2.right)));
        Assert.Equal("3,0 3,2 3,3", Cells(Move(Vector2.down)));
        Board("S j");
        // The landing at 2,0 lies off the board, so the piece stays on the jump tile.
        Assert.Equal("1,0", Cells(Move(Vector2.right)));
    }

    [Fact]
    public void RotatingArrowTurnsAfterEachPass()
    {
        Board("E E E",
              "E E E",
              "S R> E");
        Assert.Equal("1,0 2,0", Cells(Move(Vector2.right)));
        // After the first pass the arrow at 1,0 points up and turns the piece to 1,1 and 1,2;
        // after the second pass it points left.
        Assert.Equal("1,0 1,1 1,2", Cells(Move(Vector2.left)));
        Assert.Equal(Direction.eLeft, m_Logic.m_Cubes[1, 0].CubeDirection);
    }

    [Fact]
    public void PortalsSendThePieceToTheirPartnerEveryTime()
    {
        Board("G E E",
              "E E E",
              "S E G");
        // The portals are at 0,2 and 2,0: moving right, entering 2,0 sends the piece to 0,2, and
        // it slides on to 2,2. Moving down from 2,2, it enters 2,0 again, comes out at 0,2 and
        // stops on the start at 0,0.
        Assert.Equal("1,0 2,0 0,2 1,2 2,2", Cells(Move(Vector2.right)));
        Assert.Equal("2,1 2,0 0,2 0,1 0,0", Cells(Move(Vector2.down)));
    }

    [Fact]
    public void FragileIceBecomesATrapAndOldArrowsBecomeIce()
    {
        Board("E E E",
              "S f E");
        Assert.Equal("1,0 2,0", Cells(Move(Vector2.right)));
        // The fragile tile at 1,0 was crossed once, so on the way back it acts as a trap.
        var path = Move(Vector2.left);
        Assert.Equal("1,0", Cells(path));
        Assert.Equal(GameWinLose.Lose, path.Last().state);

        Board("E E E",
              "S o^ E");
        Assert.Equal("1,0 1,1", Cells(Move(Vector2.right)));
        // The old arrow at 1,0 turned the piece up once and is now plain ice, so moving down from
        // 1,1 stops at the bottom edge on 1,0.
        Assert.Equal("1,0", Cells(Move(Vector2.down)));
    }
}
