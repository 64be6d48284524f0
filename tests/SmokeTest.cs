using Xunit;

public class SmokeTest : GameTest
{
    [Fact]
    public void GameStarts()
    {
        Assert.NotNull(StartGame().PurchaseHelper);
    }
}
