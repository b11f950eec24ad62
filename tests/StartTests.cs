using System.Linq;
using Xunit;

public class StartTests : IClassFixture<ServerFixture>
{
    readonly ServerFixture server;
    public StartTests(ServerFixture server) { this.server = server; }

    [Fact]
    public void NewDeviceSignsInAndSeesTheMainScreen()
    {
        var device = new Device(server);
        var screens = device.Play("wait 2", "show");
        Assert.Contains("Player", screens[0]);
    }
}
