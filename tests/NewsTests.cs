/*
 * Checks the news panel against a local test hub: the changelog and first picture, stepping and
 * wrapping, a feed without pictures, and the link buttons. Pictures differ only in width, so tests
 * read the shown one from its pixel width.
 */
using System;
using System.IO;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Headless.XUnit;
using Avalonia.Media.Imaging;
using NordaVia.Models;
using NordaVia.ViewModels;
using Xunit;

namespace NordaVia.Tests
{
    public class NewsTests
    {
        /// <summary>A hub whose news names three videos, each picture as wide as its number.</summary>
        private static TestHub NewsHub()
        {
            var hub = new TestHub();
            // The double-dollar raw string takes interpolations in double braces, so single braces
            // stay JSON; the picture addresses point back at this same hub.
            hub.Put("news.json", $$"""{ "Changelog": "Fixed the lights.", "Videos": ["{{hub.Url}}1.png", "{{hub.Url}}2.png", "{{hub.Url}}3.png"] }""");
            for (var width = 1; width <= 3; width++)
            {
                using var picture = new MemoryStream();
                new WriteableBitmap(new PixelSize(width, 1), new Vector(96, 96)).Save(picture);
                hub.Files[$"{width}.png"] = picture.ToArray();
            }
            return hub;
        }

        [AvaloniaFact]
        public async Task LoadsTheChangelogAndTheFirstVideosPicture()
        {
            using var hub = NewsHub();
            var vm = new NewsPanelViewModel(new Settings { NewsUrl = hub.Url + "news.json" });
            // The feed loads asynchronously from the constructor, so the test waits for the first
            // picture.
            await TestHub.Until(() => vm.BackGroundImage != null);
            Assert.Equal("Fixed the lights.", vm.Changelog);
            Assert.Equal(1, vm.BackGroundImage.PixelSize.Width);
        }

        [AvaloniaFact]
        public async Task VideoButtonsStepAndWrapAtBothEnds()
        {
            using var hub = NewsHub();
            var vm = new NewsPanelViewModel(new Settings { NewsUrl = hub.Url + "news.json" });
            await TestHub.Until(() => vm.BackGroundImage != null);
            // From index 0, back wraps to the third picture (width 3); then two steps forward give
            // 0 and 1 (width 2), and two more give 2 and 0 (width 1).
            await vm.PastVideo.Execute();
            Assert.Equal(3, vm.BackGroundImage.PixelSize.Width);
            await vm.NextVideo.Execute();
            await vm.NextVideo.Execute();
            Assert.Equal(2, vm.BackGroundImage.PixelSize.Width);
            await vm.NextVideo.Execute();
            await vm.NextVideo.Execute();
            Assert.Equal(1, vm.BackGroundImage.PixelSize.Width);
        }

        [AvaloniaFact]
        public async Task VideoButtonsDoNothingWhenTheFeedHasNoVideos()
        {
            using var hub = new TestHub();
            hub.Put("news.json", """{ "Changelog": "Fixed the lights." }""");
            var vm = new NewsPanelViewModel(new Settings { NewsUrl = hub.Url + "news.json" });
            // Waiting on the changelog means the feed has been read; with no Videos, the list
            // stays empty.
            await TestHub.Until(() => vm.Changelog != null);
            await vm.NextVideo.Execute();
            await vm.PastVideo.Execute();
            Assert.Null(vm.BackGroundImage);
        }

        [AvaloniaFact]
        public async Task LinkButtonsOpenTheirOwnAddressInTheBrowser()
        {
            var bin = Directory.CreateTempSubdirectory().FullName;
            var opened = Path.Combine(bin, "opened");
            // A fake xdg-open at the front of PATH appends each address it gets to a file, so no
            // browser opens; this needs a Unix system.
            File.WriteAllText(Path.Combine(bin, "xdg-open"), $"#!/bin/sh\necho \"$1\" >> '{opened}'\n");
            File.SetUnixFileMode(Path.Combine(bin, "xdg-open"), UnixFileMode.UserRead | UnixFileMode.UserExecute);
            Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
            // Nothing in the test serves port 1, so the feed load is expected to fail and only
            // log.
            var vm = new NewsPanelViewModel(new Settings { NewsUrl = "http://127.0.0.1:1/", SiteUrl = "http://site/", SupportUrl = "http://support/", ReportUrl = "http://report/" });

            var expected = "";
            foreach (var (open, url) in new[] { (vm.OpenSite, "http://site/"), (vm.OpenSupport, "http://support/"), (vm.OpenReport, "http://report/") })
            {
                await open.Execute();
                expected += url + "\n";
                // Expected grows by one line per button, so each wait also checks the order of the
                // opened addresses.
                await TestHub.Until(() => File.Exists(opened) && File.ReadAllText(opened) == expected);
            }
        }
    }
}
