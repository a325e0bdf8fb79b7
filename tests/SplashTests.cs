using Xunit;

public class SplashTests
{
    [Fact]
    public void SplashShowsItsLogosThenLoadsTheTitle()
    {
        string output = HostRun.Run("wait 8\nscreen\nwait 2\nscreen\n");

        string[] screens = HostRun.Screens(output);
        Assert.StartsWith("Splash", screens[1]);
        Assert.StartsWith("Start", screens[2]);
    }
}
