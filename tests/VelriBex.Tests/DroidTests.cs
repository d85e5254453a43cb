/*
 * Covers the Android-side services: the message handler that runs request enrichers before
 * sending, the dialog service's score, email and camera-choice dialogs, and the push service's tag
 * syncing. The enricher test serves one real HTTP request on a free loopback port and reads back a
 * header that each enricher appends its name to, so the order they ran in becomes visible. The
 * dialog tests reset the Android host and initialise Forms before every dialog, then press buttons
 * on the last dialog shown and await the service's task. The tag test points the data folder at a
 * fresh temporary directory and deletes it afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Android.StandIn;
using Android.Views;
using Android.Widget;
using Com.OneSignal;
using VelriBex.Core.Interfaces;
using VelriBex.Core.Model;
using VelriBex.Core.Model.Enum;
using VelriBex.Droid.Helpers;
using VelriBex.Droid.Services;
using Xamarin.Essentials;
using Xunit;

namespace VelriBex.Tests
{
    // Forms.Init, the dialogs on screen and the phone's data folder are process-wide.
    [Collection("Phone data")]
    public class DroidTests
    {
        /// <summary>
        /// Records the order enrichers run in: each one appends its Name to the request's X-Trail
        /// header.
        /// </summary>
        private class TrailEnricher : IHttpRequestEnricher
        {
            public TrailEnricher(string name, int priority)
            {
                Name = name;
                Priority = priority;
            }

            public string Name { get; }

            public int Priority { get; }

            public Task Enrich(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // Reads the single existing trail value, if any, and adds a comma so the next name
                // follows it.
                var trail = request.Headers.TryGetValues("X-Trail", out var values) ? values.Single() + "," : string.Empty;
                // The old value is removed first; adding without this would leave the header with
                // two values instead of one joined list.
                request.Headers.Remove("X-Trail");
                request.Headers.Add("X-Trail", trail + Name);
                return Task.CompletedTask;
            }
        }

        // Same priority as TrailEnricher "b", but its type name sorts after it.
        private class ZTrailEnricher : TrailEnricher
        {
            /// <summary>
            /// Identical behaviour, but its type name sorts after TrailEnricher, which decides the
            /// order between equal priorities.
            /// </summary>
            public ZTrailEnricher(string name, int priority) : base(name, priority)
            {
            }
        }

        private class EnricherProvider : IHttpRequestEnricherProvider
        {
            public IEnumerable<IHttpRequestEnricher> RequestEnrichers { get; set; }
        }

        [Fact]
        public async Task EnrichedMessageHandler_RunsEveryEnricherInComparerOrderBeforeTheRequestIsSent()
        {
            // Binding to port 0 lets the OS choose a free port; the probe is stopped at once so
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // Serves exactly one request, echoing its X-Trail header, or "none" when no enricher
            // ran.
            var served = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                var trail = context.Request.Headers["X-Trail"];
                context.Response.Close(System.Text.Encoding.UTF8.GetBytes(trail ?? "none"), false);
            });

            // The enrichers are listed out of order on purpose, so the handler must sort them
            // itself.
            var provider = new EnricherProvider
            {
                RequestEnrichers = new IHttpRequestEnricher[]
                {
                    new TrailEnricher("late", 10), new ZTrailEnricher("c", 1), new TrailEnricher("b", 1), new TrailEnricher("first", int.MinValue)
                }
            };
            using var client = new HttpClient(new EnrichedMessageHandler(provider).Create());

            var received = await client.GetStringAsync($"http://127.0.0.1:{port}/");
            await served;

            // int.MinValue runs first and 10 last; "b" and "c" share priority 1 and are ordered by
            // type name, TrailEnricher before ZTrailEnricher, not by their names.
            Assert.Equal("first,b,c,late", received);
        }

        /// <summary>
        /// Takes the most recently shown dialog, locking the shared list while reading it.
        /// </summary>
        private static Android.App.Dialog ShownDialog()
        {
            lock (AndroidHost.Dialogs)
            {
                return AndroidHost.Dialogs.Last();
            }
        }

        /// <summary>
        /// Clears the dialogs left by earlier tests and initialises Forms with a new activity
        /// before the service is created.
        /// </summary>
        private static DialogService StartDialogs()
        {
            AndroidHost.Reset();
            Xamarin.Forms.Forms.Init(new Android.App.Activity(), null);
            return new DialogService();
        }

        [Fact]
        public async Task ScoreDialog_StaysOpenNamingEachFailingScore_UntilBothScoresAreValid()
        {
            var result = StartDialogs().DisplayInputAlert("Vul de uitslag in", "", "", true, false);
            var dialog = ShownDialog();
            // The first input is the home score and the second the away score; the warning is the
            // first text view that is not an input.
            var fields = dialog.Views.OfType<EditText>().ToList();
            var (home, away) = (fields[0], fields[1]);
            var warning = dialog.Views.OfType<TextView>().First(v => !(v is EditText));
            Assert.Equal(ViewStates.Gone, warning.Visibility);

            // Only the home score fails.
            home.Text = "abcd";
            away.Text = "64";
            // Press reports that OK was pressed, yet the dialog stays open because the home score
            // fails.
            Assert.True(dialog.Press("OK"));
            Assert.True(dialog.IsShowing);
            Assert.Equal(ViewStates.Visible, warning.Visibility);
            Assert.StartsWith("'Uitslag thuisteam'", warning.Text);
            Assert.Equal(Android.Graphics.Color.Red, home.CurrentTextColor);

            // Both fail: both are named, home first.
            away.Text = "1234";
            dialog.Press("OK");
            Assert.True(dialog.IsShowing);
            Assert.StartsWith("'Uitslag thuisteam'", warning.Text);
            // With both scores invalid, the warning names both on separate lines, home first.
            Assert.Contains("\n'Uitslag uitteam'", warning.Text);
            // The task stays pending for as long as the dialog refuses its input.
            Assert.False(result.IsCompleted);

            home.Text = "70";
            away.Text = "64";
            dialog.Press("OK");
            // Valid scores close the dialog and complete the task with "home-away".
            Assert.Equal("70-64", await result);
            Assert.False(dialog.IsShowing);
            Assert.Empty(AndroidHost.Dialogs);
        }

        [Fact]
        public async Task EmailDialog_CompletesOnlyWithAValidAddress_CancelGivesEmpty()
        {
            var dialogs = StartDialogs();
            var result = dialogs.DisplayEmailAlert("Wachtwoord vergeten", "");
            var dialog = ShownDialog();
            var field = dialog.Views.OfType<EditText>().Single();

            // An address without a dot after the "@" part is refused: the dialog stays open and
            // the field turns red.
            field.Text = "jan@example";
            dialog.Press("OK");
            Assert.True(dialog.IsShowing);
            Assert.Equal(Android.Graphics.Color.Red, field.CurrentTextColor);

            field.Text = "jan@example.info";
            dialog.Press("OK");
            Assert.Equal("jan@example.info", await result);

            var cancelled = dialogs.DisplayEmailAlert("Wachtwoord vergeten", "");
            // Cancel completes the task with an empty string instead of an address.
            ShownDialog().Press("Cancel");
            Assert.Equal(string.Empty, await cancelled);
        }

        [Theory]
        [InlineData("Neem een foto", CameraOptions.TakePhoto)]
        [InlineData("Kies een foto", CameraOptions.PickPhoto)]
        [InlineData("Annuleer", CameraOptions.Other)]
        public async Task CameraChooser_MapsOption1ToTakePhoto_Option2ToPickPhoto_NeutralToOther(string pressed, CameraOptions expected)
        {
            // The pressed button text maps to the option: the first choice to taking a photo, the
            // second to picking one, the neutral button to Other.
            var result = StartDialogs().OpenCameraOptionsChooser("Neem een foto", "", "Neem een foto", "Kies een foto", "Annuleer");
            ShownDialog().Press(pressed);
            Assert.Equal(expected, await result);
        }

        [Fact]
        public async Task OneSignalSendTags_ReplacesAllTagsWithTheFavourites_PrefixedTeam3Club2Reeks6()
        {
            // Tags are stored under the phone's data folder, so a fresh temporary folder keeps
            // them apart from other tests.
            StandInSettings.DataFolder = Path.Combine(Path.GetTempPath(), "velribex-droidtests-" + Guid.NewGuid().ToString("N"));
            try
            {
                var service = new OneSignalService();
                // An old tag is added first, to show that SendTags replaces the tag set rather
                // than adding to it.
                service.AddTag("3OLD");

                await service.SendTags(new List<Favorite>
                {
                    new Favorite { Id = "CL000102HSE1", Type = FavType.Team },
                    new Favorite { Id = "CL000101", Type = FavType.Club },
                    new Favorite { Id = "PL00TDM1", Type = FavType.Reeks }
                });

                // Sorted for a stable comparison; the old tag is gone, and each favourite carries
                // its type prefix: club 2, team 3, pool 6.
                Assert.Equal(new[] { "2CL000101", "3CL000102HSE1", "6PL00TDM1" }, (await service.GetTags()).OrderBy(t => t));
            }
            finally
            {
                Directory.Delete(StandInSettings.DataFolder, true);
            }
        }
    }
}
