using System;
using System.IO;
using System.Text.RegularExpressions;
using MvvmCross.Plugins.Location;
using ObneRia.Core.HelperClasses;
using Xunit;

namespace ObneRia.Tests
{
    /// <summary>The start: the device stand-in runs the app from its launcher against the backend stand-in.</summary>
    [Collection("Android")]
    public class DeviceTests : IClassFixture<BackendFixture>
    {
        // Runs the commands on the device standing in Austin, and gives what it printed.
        static string RunInAustin(string commands) => Run(commands, "30.2672", "-97.7431");

        // Runs the commands on the device at that position (none: location is off), and gives what it printed.
        static string Run(string commands, string latitude, string longitude)
        {
            var output = new StringWriter();
            Environment.SetEnvironmentVariable("OBNERIA_DEVICE_LAT", latitude);
            Environment.SetEnvironmentVariable("OBNERIA_DEVICE_LON", longitude);
            try
            {
                ObneRia.Device.Program.Run(new StringReader(commands + "\nquit\n"), output);
            }
            finally
            {
                Environment.SetEnvironmentVariable("OBNERIA_DEVICE_LAT", null);
                Environment.SetEnvironmentVariable("OBNERIA_DEVICE_LON", null);
            }
            return output.ToString();
        }

        // The screen printed after the command, up to the next command.
        static string After(string output, string command)
        {
            var start = output.LastIndexOf("> " + command);
            Assert.True(start >= 0, output);
            var end = output.IndexOf("\n> ", start + 1);
            return end < 0 ? output.Substring(start) : output.Substring(start, end - start);
        }

        static string FirstFeedItemPlace(string screen) => Regex.Match(screen, "#main_feeditem_image_text_textview \"([^\"]*)\"").Groups[1].Value;

        [Fact]
        public void LauncherLeadsToTheMainFeedWithItsItems()
        {
            // The intro is passed with its close button.
            var screen = RunInAustin("tap start_close_button");

            var feed = screen.LastIndexOf("[MainFeed");
            Assert.True(feed >= 0, screen);
            Assert.Contains("\"The Midnight Owls\"", screen.Substring(feed));
        }

        [Fact]
        public void WithLocationOffTheFeedLoadsOnEveryLaunch()
        {
            // The first launch stores the denial; the second, on the same data, is denied again. A launch
            // is a new process on a phone, so it starts with the permission not yet known.
            Run("tap start_close_button", null, null);
            MobileLocationInfo.CurrentLocationPermission = MvxLocationPermission.Unknown;
            var screen = Run("tap start_close_button", null, null);

            Assert.Contains("\"The Midnight Owls\"", screen.Substring(screen.LastIndexOf("[MainFeed")));
        }

        [Fact]
        public void PickingAnotherCityPutsItsEventsFirstInTheFeed()
        {
            var output = RunInAustin("tap start_close_button\ntap locationButtonView\nchoose Use Current Location\ntap locationButtonView\n"
                + "choose Pick A Location\ntype search_bar_toolbar/search_src_text Chicago\nitem locationRecyclerView 0");

            var inAustin = After(output, "choose Use Current Location");
            Assert.Contains("#location_label \"Austin, TX, US\"", inAustin);
            Assert.Equal("Riverside Arena, Austin, TX", FirstFeedItemPlace(inAustin));
            var inChicago = After(output, "item locationRecyclerView 0");
            Assert.Contains("#location_label \"Chicago, IL, US\"", inChicago);
            Assert.Equal("Lakeshore Hall, Chicago, IL", FirstFeedItemPlace(inChicago));
        }

        [Fact]
        public void TheBlogItemOpensTheBlogScreenWithItsPost()
        {
            // The third tab has a category row of events and a blog row.
            var output = RunInAustin("tap start_close_button\nitem segmentsource_recyclerview 2\nchoose Five Tips for Better Seats");

            Assert.Contains("   Comedy   ", After(output, "item segmentsource_recyclerview 2"));
            var blog = After(output, "choose Five Tips for Better Seats");
            Assert.Contains("[BlogView]", blog);
            Assert.Contains("#blog_webview_web_view <https://www.eventtix.example/blog/better-seats>", blog);
        }
    }
}
