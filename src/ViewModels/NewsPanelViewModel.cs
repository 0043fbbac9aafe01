/*
 * Backs the news panel. The constructor starts loading a JSON feed with a changelog and picture
 * addresses without waiting for it, then shows the first picture. Two commands step through the
 * pictures with wraparound, downloading each as it is shown, and three open addresses from the
 * settings with the system's default handler. Failures are logged and leave earlier values in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reactive;
using System.Text.Json;
using System.Threading.Tasks;
using Avalonia.Media.Imaging;
using NordaVia.Models;
using ReactiveUI;
using Serilog;

namespace NordaVia.ViewModels
{
    public class NewsPanelViewModel : ReactiveObject
    {
        private static readonly HttpClient Http = new HttpClient();
        private string changelog;
        private Bitmap backGroundImage;
        private List<string> videos = new();
        private int video;

        public NewsPanelViewModel(Settings settings)
        {
            PastVideo = ReactiveCommand.CreateFromTask(() => ShowVideo(video - 1));
            NextVideo = ReactiveCommand.CreateFromTask(() => ShowVideo(video + 1));
            OpenSite = ReactiveCommand.Create(() => Open(settings.SiteUrl));
            OpenSupport = ReactiveCommand.Create(() => Open(settings.SupportUrl));
            OpenReport = ReactiveCommand.Create(() => Open(settings.ReportUrl));
            // Not awaited, so the panel appears at once and the changelog and picture arrive
            // later.
            _ = LoadNews(settings.NewsUrl);
        }

        public string Changelog { get => changelog; private set => this.RaiseAndSetIfChanged(ref changelog, value); }

        /// <summary>
        /// The picture of the video that the carousel shows.
        /// </summary>
        public Bitmap BackGroundImage { get => backGroundImage; private set => this.RaiseAndSetIfChanged(ref backGroundImage, value); }

        public ReactiveCommand<Unit, Unit> PastVideo { get; }
        public ReactiveCommand<Unit, Unit> NextVideo { get; }
        public ReactiveCommand<Unit, Unit> OpenSite { get; }
        public ReactiveCommand<Unit, Unit> OpenSupport { get; }
        public ReactiveCommand<Unit, Unit> OpenReport { get; }

        private async Task LoadNews(string newsUrl)
        {
            try
            {
                var news = JsonSerializer.Deserialize<News>(await Http.GetStringAsync(newsUrl));
                Changelog = news.Changelog;
                // A feed without Videos keeps the empty list, so the stepping commands then do
                // nothing.
                videos = news.Videos ?? videos;
            }
            catch (Exception e) when (e is HttpRequestException or JsonException or TaskCanceledException)
            {
                Log.Error(e, "Could not get the news from {Url}", newsUrl);
            }
            // Runs after a failed load too; videos is then empty and nothing is shown.
            await ShowVideo(0);
        }

        /// <summary>
        /// Shows the picture of the video at the index, wrapping around at both ends.
        /// </summary>
        private async Task ShowVideo(int index)
        {
            if (videos.Count == 0)
                return;
            // Adding Count first keeps the index from going negative: with three pictures,
            // stepping back from 0 gives (-1+3)%3 = 2 and forward from 2 gives (3+3)%3 = 0. The
            // index is set before the download, so a failed download still moves the position.
            video = (index + videos.Count) % videos.Count;
            try
            {
                BackGroundImage = new Bitmap(new MemoryStream(await Http.GetByteArrayAsync(videos[video])));
            }
            catch (Exception e) when (e is HttpRequestException or TaskCanceledException)
            {
                Log.Error(e, "Could not get the picture {Url}", videos[video]);
            }
        }

        private static void Open(string url) => Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });

        private record News(string Changelog, List<string> Videos);
    }
}
