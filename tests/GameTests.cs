// The jobs of the game, each driven through the example's own scene and typed commands.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly Game game = new Game();

    [Fact]
    public void CameraPansAtSpeedAndStopsAtItsBound()
    {
        game.Run("key D 1");
        Assert.Equal(5f, game.cameraController.transform.position.x, 0.01f);
        game.Run("key D 10");
        Assert.Equal(10f, game.cameraController.transform.position.x);
    }
}
