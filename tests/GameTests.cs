using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test loads the example's scene afresh and runs it frame by frame; the engine's stand-in
// is static, so the tests stay in this one class and run in sequence.
public class GameTests
{
    public GameTests()
    {
        // Input is static and Load does not reset it, so an axis left at 1 by an earlier test
        // would steer this one.
        Input.horizontal = 0;
        Program.Load();
    }

    private static void Run(int frames)
    {
        for (int frame = 0; frame < frames; frame++)
        {
            Engine.Frame();
        }
    }

    private static InvaderController[] Invaders() => Object.FindObjectsOfType<InvaderController>();

    private static BulletController[] Bullets() => Object.FindObjectsOfType<BulletController>();

    private static DefenderController Defender() => Object.FindObjectOfType<DefenderController>();

    private static Text GameOverText() => Object.FindObjectOfType<Text>();

    // A bullet from the defender's prefab, placed as the defender would.
    private static BulletController Fire(Vector3 position)
    {
        // Instantiate adds the clone to the scene and wakes it at once; its Start runs at the next
        // frame.
        return Object.Instantiate(Defender().bullet, position, Quaternion.identity).GetComponent<BulletController>();
    }

    // Drags a box with the left button and returns the draws of the frame where it is held.
    private static List<(Rect, Color)> Drag(float fromX, float fromY, float toX, float toY)
    {
        Input.mousePosition = new Vector3(fromX, fromY);
        Input.Press(0);
        Run(1);
        Input.mousePosition = new Vector3(toX, toY);
        Run(1);
        // A copy is needed because the next frame clears GUI.draws.
        var draws = GUI.draws.ToList();
        Input.Release(0);
        Run(1);
        return draws;
    }

    private static void AssertSelected(System.Func<Vector3, bool> selected)
    {
        foreach (var invader in Invaders())
        {
            // Selected invaders are tinted (0.75, 1, 0.75, 1); all others must be white.
            Assert.Equal(selected(invader.transform.position) ? new Color(0.75f, 1, 0.75f, 1) : Color.white, invader.GetComponent<SpriteRenderer>().color);
        }
    }

    [Fact]
    public void MobSpawnsTwoRowsOfFiveInvadersAsItsChildren()
    {
        // One frame is enough for the mob to spawn its invaders.
        Run(1);
        var invaders = Invaders();
        Assert.Equal(10, invaders.Length);
        for (int i = 0; i < invaders.Length; i++)
        {
            Assert.Same(Object.FindObjectOfType<MobController>().transform, invaders[i].transform.parent);
            // i % 5 - 2 gives the columns -2 to 2 and i / 5 the row, so invader 7 sits at x 0, y
            // 3.
            Assert.Equal(i % 5 - 2, invaders[i].transform.position.x);
            Assert.Equal(4 - i / 5, invaders[i].transform.position.y, 0.01f);
        }
    }

    [Fact]
    public void MobAndInvadersDescendAQuarterASecond()
    {
        Run(1);
        var mob = Object.FindObjectOfType<MobController>().transform;
        var mobY = mob.position.y;
        var startY = Invaders().ToDictionary(i => i, i => i.transform.position.y);
        Run(50);
        // 50 frames of 0.02 s make one second, so a ySpeed of -0.25 lowers the mob and each child
        // by 0.25.
        Assert.Equal(mobY - 0.25f, mob.position.y, 0.001f);
        Assert.All(startY, s => Assert.Equal(s.Value - 0.25f, s.Key.transform.position.y, 0.001f));
    }

    [Fact]
    public void DefenderPatrolsWithinBoundsTurnsAndFiresEveryHalfSecond()
    {
        var body = Defender().GetComponent<Rigidbody2D>();
        var headings = new HashSet<bool>();
        var fired = new HashSet<BulletController>();
        for (int frame = 0; frame < 300; frame++)
        {
            Engine.Frame();
            // Clamped before the step's move, so one step of 0.04 may show past the edge.
            Assert.InRange(body.position.x, -6.05f, 6.05f);
            headings.Add(body.velocity.x > 0);
            fired.UnionWith(Bullets());
        }
        // Seeing both headings shows that it turned at least once.
        Assert.Equal(2, headings.Count);
        // 300 frames are 6 s; one shot each 0.5 s gives 12 distinct bullets.
        Assert.Equal(12, fired.Count);
    }

    [Fact]
    public void BulletsRiseAndAreGoneAtTheTop()
    {
        // x 5 lies outside the invaders' columns -2 to 2, so nothing stops this bullet.
        var bullet = Fire(new Vector3(5, 0));
        Run(1);
        var y = bullet.transform.position.y;
        Run(25);
        // 25 frames are 0.5 s; at moveSpeed 6 that is 3 units.
        Assert.Equal(y + 3, bullet.transform.position.y, 0.01f);
        for (int frame = 0; frame < 100; frame++)
        {
            Engine.Frame();
            // The view's top edge is y 5 with orthographic size 5, so bullets must be gone well
            // before y 10.
            Assert.All(Bullets(), b => Assert.True(b.transform.position.y < 10));
        }
        Assert.DoesNotContain(bullet, Bullets());
    }

    [Fact]
    public void BulletMeetingAnInvaderRemovesBoth()
    {
        Run(1);
        // Invader 7 is the middle of the lower row, at (0, 3).
        var invader = Invaders()[7];
        var bullet = Fire(invader.transform.position);
        Run(1);
        Assert.Equal(9, Invaders().Length);
        Assert.DoesNotContain(invader, Invaders());
        Assert.DoesNotContain(bullet, Bullets());
    }

    [Fact]
    public void DraggedBoxSelectsTheInvadersInsideItAndASecondBoxReplacesThem()
    {
        Run(1);
        // 60 pixels a unit, centre at (400, 300): around x -2..0 of both rows.
        var draws = Drag(250, 560, 430, 440);
        // GUI rects count y from the top, so mouse y 560 and 440 become 40 and 160; the box is 180
        // by 120, drawn as four 4-pixel borders around a fill inset by 4.
        Assert.Equal(new[]
        {
            (new Rect(250, 40, 180, 4), new Color(0.75f, 0.75f, 0.75f, 0.75f)),
            (new Rect(250, 156, 180, 4), new Color(0.75f, 0.75f, 0.75f, 0.75f)),
            (new Rect(250, 44, 4, 112), new Color(0.75f, 0.75f, 0.75f, 0.75f)),
            (new Rect(426, 44, 4, 112), new Color(0.75f, 0.75f, 0.75f, 0.75f)),
            (new Rect(254, 44, 172, 112), new Color(0.5f, 0.5f, 0.5f, 0.25f)),
        }, draws);
        // In the frame of the release nothing is drawn.
        Assert.Empty(GUI.draws);
        AssertSelected(p => p.x <= 0);
        // Around x 1..2 of the top row.
        Drag(450, 560, 540, 500);
        // Pixels 450 to 540 and 500 to 560 map to x 0.83 to 2.33 and y 3.33 to 4.33, so only x 1
        // and 2 of the top row fall in, and the first box's invaders lose their tint.
        AssertSelected(p => p.x >= 1 && p.y > 3.5f);
    }

    [Fact]
    public void RightClickClearsTheSelection()
    {
        Run(1);
        Drag(250, 560, 430, 440);
        // Button 1 is the right button.
        Input.Press(1);
        Run(1);
        AssertSelected(p => false);
    }

    [Fact]
    public void AxisSteersOnlyTheSelectedInvadersUpToTheEdge()
    {
        Run(1);
        Drag(250, 560, 430, 440);
        var startX = Invaders().ToDictionary(i => i, i => i.transform.position.x);
        Input.horizontal = 1;
        Run(50);
        // Bullets may take some invaders meanwhile.
        foreach (var invader in Invaders())
        {
            // Selected invaders started at x 0 or less and move 3 units in the second; the rest
            // stay put.
            Assert.Equal(startX[invader] + (startX[invader] <= 0 ? 3 : 0), invader.transform.position.x, 0.01f);
        }
        Run(100);
        foreach (var invader in Invaders())
        {
            // The selected ones stop exactly at x 6 whatever column they started in.
            Assert.Equal(startX[invader] <= 0 ? 6 : startX[invader], invader.transform.position.x);
        }
    }

    [Fact]
    public void ClearingTheMobEndsTheGameAndStopsTheDefender()
    {
        Run(1);
        foreach (var invader in Invaders())
        {
            // Each bullet overlaps its invader in the same frame's contact pass.
            Fire(invader.transform.position);
        }
        Run(1);
        Assert.True(GameOverText().enabled);
        Assert.Equal("Ended with 0 invaders alive", GameOverText().text);
        var x = Defender().transform.position.x;
        Run(150);
        // The defender no longer moves, and in 3 s the bullets already out have left while no new
        // ones are fired.
        Assert.Equal(x, Defender().transform.position.x);
        Assert.Empty(Bullets());
    }

    [Fact]
    public void InvaderTouchingTheDefenderEndsTheGameAndStopsTheMob()
    {
        Run(1);
        // Placing the defender on invader 7 makes their solid boxes overlap in the next frame's
        // contact pass.
        Defender().transform.position = Invaders()[7].transform.position;
        Run(1);
        Assert.True(GameOverText().enabled);
        Assert.Equal("Ended with 10 invaders alive", GameOverText().text);
        var positions = Invaders().Select(i => i.transform.position).ToArray();
        Run(50);
        // No invader moves once the game has ended.
        Assert.Equal(positions, Invaders().Select(i => i.transform.position));
    }
}
