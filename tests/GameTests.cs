// The jobs of the game, each driven through the example's own scene and typed commands.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so each test starts from a fresh Game. Engine's state
    /// is static, which is why parallel runs are switched off above.
    /// </summary>
    readonly Game game = new Game();

    /// <summary>
    /// A soldier counts as selected while its selected child object is active.
    /// </summary>
    bool Selected(int soldier) => game.soldiers[soldier].selected.gameObject.activeSelf;

    [Fact]
    public void CameraPansAtSpeedAndStopsAtItsBound()
    {
        // Speed 5 for 1 s (50 frames of 0.02 s) moves the camera 5 units. The 10 s pan would reach
        // 55 but stops at the right bound, 10.
        game.Run("key D 1");
        Assert.Equal(5f, game.cameraController.transform.position.x, 0.01f);
        game.Run("key D 10");
        Assert.Equal(10f, game.cameraController.transform.position.x);
    }

    [Fact]
    public void ClickSelectsAnOwnSoldierAndRightClickDropsIt()
    {
        game.Run("click 0 0");
        Assert.True(Selected(0));
        game.Run("click -2 -4");
        Assert.False(Selected(0));
        Assert.True(Selected(1));
        game.Run("rclick 5 0");
        Assert.False(Selected(1));
    }

    [Fact]
    public void MoveOrderShowsThePathAndWalksItToTheCell()
    {
        game.Run("click 0 0");
        // The point lies outside soldier A's 0.8-wide box (half-width 0.4), so the click reaches
        // the ground, yet no arrow or goal appears.
        Assert.EndsWith("arrows 0 goal none\nbullets 0", game.Run("click 0.45 0.45"));
        Assert.Contains("arrows 3 goal (3, 2)", game.Run("click 3 2"));
        game.Run("wait 5");
        var soldier = game.soldiers[0];
        Assert.Equal(new Vector2(3, 2), (Vector2)soldier.transform.position);
        Assert.Equal(new Vector2Int(3, 2), soldier.my_pos);
        Assert.Contains(new Vector2Int(3, 2), game.brain.busy_points);
        Assert.DoesNotContain(new Vector2Int(0, 0), game.brain.busy_points);

        game.Run("click 3 4");
        game.Run("wait 1.5");
        game.Run("click 6 1");
        // The order changes mid-walk, and every 0.02 s step must move under 0.03, so the soldier
        // never jumps.
        for (int i = 0; i < 400; i++)
        {
            var from = (Vector2)soldier.transform.position;
            game.Run("wait 0.02");
            Assert.True(((Vector2)soldier.transform.position - from).magnitude < 0.03f);
        }
        Assert.Equal(new Vector2(6, 1), (Vector2)soldier.transform.position);
    }

    [Fact]
    public void AttackOrderWalksUpFiresAndRanksTheShooterUp()
    {
        var (shooter, enemy) = (game.soldiers[0], game.soldiers[2]);
        // With no soldier selected, clicking the enemy starts nothing: no move and no bullet.
        game.Run("click 4 4");
        game.Run("wait 3");
        Assert.Equal(new Vector2Int(0, 0), shooter.my_pos);
        Assert.Null(Object.FindObjectOfType<Bullet>());

        game.Run("click 0 0");
        game.Run("click 4 4");
        Bullet bullet = null;
        for (int i = 0; i < 500 && bullet == null; i++)
        {
            game.Run("wait 0.02");
            bullet = Object.FindObjectOfType<Bullet>();
        }
        float Left() => (bullet.go_to_pos - (Vector2)bullet.transform.position).magnitude;
        var left = Left();
        game.Run("wait 0.04");
        // Two frames take 0.2 off the bullet's remaining distance, so it flies 5 units a second.
        Assert.Equal(left - 0.2f, Left(), 0.001f);
        game.Run("wait 0.3");
        Assert.True(bullet == null);

        game.Run("wait 20");
        Assert.Equal(new Vector2Int(2, 2), shooter.my_pos);
        Assert.True(enemy.injured_spr_r.gameObject.activeSelf);
        Assert.Contains(enemy.injured_spr_r.sprite, new[] { enemy.injured, enemy.death });
        Assert.Equal(1, shooter.lvl);
        Assert.Equal(shooter.ranks[1], shooter.rank_spr_r.sprite);
        // The second attack leaves the rank at 1, and the third raises it to 2.
        game.Run("click 4 4");
        game.Run("wait 5");
        Assert.Equal(1, shooter.lvl);
        game.Run("click 4 4");
        game.Run("wait 5");
        Assert.Equal(2, shooter.lvl);
        Assert.Equal(shooter.ranks[2], shooter.rank_spr_r.sprite);

        game.Run("click 2 0");
        for (int i = 0; i < 300; i++)
        {
            game.Run("wait 0.02");
            Assert.Null(Object.FindObjectOfType<Bullet>());
        }
    }

    [Fact]
    public void AttackKeepsFiringWhileAFriendBlocksTheLine()
    {
        // Soldier B goes to (3, 3), on the straight line from soldier A at (0, 0) to the enemy at
        // (4, 4).
        game.Run("click -2 -4");
        game.Run("click 3 3");
        game.Run("wait 12");
        game.Run("click 0 0");
        game.Run("click 4 4");
        game.Run("wait 6");
        bool flashed = false;
        for (int i = 0; i < 100; i++)
        {
            game.Run("wait 0.02");
            flashed |= game.soldiers[0].shot_sprite_renderer.gameObject.activeSelf;
        }
        Assert.True(flashed);
    }

    [Fact]
    public void ClickedBuildingShowsItsTeamMarkerUntilRightClick()
    {
        game.Run("click 0 0");
        // Clicking a building drops the selected soldier. Team 0 shows a green marker and team 1 a
        // red one, and a right click hides it.
        Assert.Contains("Base team 0 marker green shown", game.Run("click -5 5"));
        Assert.False(Selected(0));
        Assert.Contains("Base team 0 marker green\n", game.Run("rclick 5 0"));
        Assert.Contains("Enemy base team 1 marker red shown", game.Run("click 7 -5"));
        Assert.Contains("Enemy base team 1 marker red\n", game.Run("rclick 5 0"));
    }

    [Fact]
    public void CrateRegistersUnderItsTeam() => Assert.Contains(game.crate, game.brain.destructibles[1]);
}
