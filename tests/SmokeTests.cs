using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void RightJumpsCountTheScore()
    {
        Start("MainGame");
        for (int i = 0; i < 5; i++) JumpRight();
        Assert.Contains("Score: 5", Run("show"));
    }
}
