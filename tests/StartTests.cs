using Xunit;

public class StartTests : Play
{
    [Fact]
    public void StartShowsTheMenu()
    {
        Assert.Contains("scene: menu", Start());
    }
}
