using System;
using System.IO;
using Xunit;

namespace ObneRia.Tests
{
    /// <summary>The start: the device stand-in runs the app from its launcher against the backend stand-in.</summary>
    [Collection("Android")]
    public class DeviceTests : IClassFixture<BackendFixture>
    {
        [Fact]
        public void LauncherLeadsToTheMainFeedWithItsItems()
        {
            var output = new StringWriter();
            // The device stands in Austin; the intro is passed with its close button.
            Environment.SetEnvironmentVariable("OBNERIA_DEVICE_LAT", "30.2672");
            Environment.SetEnvironmentVariable("OBNERIA_DEVICE_LON", "-97.7431");
            try
            {
                ObneRia.Device.Program.Run(new StringReader("tap start_close_button\nquit\n"), output);
            }
            finally
            {
                Environment.SetEnvironmentVariable("OBNERIA_DEVICE_LAT", null);
                Environment.SetEnvironmentVariable("OBNERIA_DEVICE_LON", null);
            }

            var screen = output.ToString();
            var feed = screen.LastIndexOf("[MainFeed");
            Assert.True(feed >= 0, screen);
            Assert.Contains("\"The Midnight Owls\"", screen.Substring(feed));
        }
    }
}
