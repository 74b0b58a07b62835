using Xunit;

public class StartTests
{
    [Fact]
    public void UserDataSavedInOneStartLoadsInTheNext()
    {
        Game game = new Game();
        UserData.UserName = "kaze";
        UserData.StageBestTime[12] = 61.5f;
        UserData.Save();

        new Game(game.Dir);
        Assert.Equal("kaze", UserData.UserName);
        Assert.Equal(61.5f, UserData.StageBestTime[12]);
    }
}
