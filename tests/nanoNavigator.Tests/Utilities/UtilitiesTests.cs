/*
 * Checks the program's start-up state and some shared services. It covers the values App's static
 * start loads from Product.cfg and the user preferences, a Preferences round trip through a file
 * in a temp folder, Product's handling of a bad or missing configuration, and ServiceInjector's
 * property injection. Product's constructor shows modal message boxes on failure.
 * WithMessageBoxesClosed closes those boxes from a timer so that the constructor returns.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.Utilities
{
    /// <summary>
    /// Start-up of the program's shared state: App's static start, Product.cfg, preferences, services.
    /// </summary>
    public class UtilitiesTests
    {
        [Fact]
        public void AppStartLoadsProductConfigurationAndUserPreferences()
        {
            // These numbers are the limits the shipped Product.cfg gives to a Nano product.
            Assert.False(App.Product.FatalError);
            Assert.Equal(Clients.Nano, App.Product.Client);
            Assert.Equal(100, App.Product.MaxNumberRows);
            Assert.Equal(5, App.Product.MaxNumberCols);
            Assert.Equal(255, App.Product.MaxBlocksPerChart);
            // The user preferences were seeded into the per-user folder and loaded from there.
            Assert.True(File.Exists(Path.Combine(App.PreferencesPath, App.UserPreferencesFile)));
            Assert.True(File.Exists(Path.Combine(App.PreferencesPath, App.DefaultProjectPreferencesFile)));
            // The prefix picks the section that later Item lookups read, here the communications
            // section holding "Primary".
            App.PrefMgr[PrefType.User].Prefix = "User.Communications";
            Assert.Equal("COM1", App.PrefMgr[PrefType.User].Item("Primary"));
            Assert.Equal(Path.Combine(App.AppPath, "nanoConfigurations.xml"), App.ProductConfigurationsFile);
        }

        [Fact]
        public void PreferencesDottedPathsRoundTripThroughTheFile()
        {
            // The folder does not exist yet, so the load below has to seed the preferences file
            // into it.
            string folder = Path.Combine(Path.GetTempPath(), "nanoPrefs" + Guid.NewGuid().ToString("N"));
            var prefs = new Preferences(App.PrefMgr, "Project");
            // A missing file is seeded from the copy beside the executable.
            prefs.Load(folder, App.DefaultProjectPreferencesFile, true);
            prefs.Prefix = "Nano.FlowChart";
            Assert.Equal("1", prefs.Item("GridLines"));
            prefs.UpdateDataElement("GridLines", "0");
            prefs.UpdateColorElement("Ruler.BackColor", System.Drawing.Color.FromArgb(255, 1, 2, 3));
            prefs.UpdateFontElement("Ruler.Font", new System.Drawing.Font("DejaVu Sans", 12f, System.Drawing.FontStyle.Bold));
            // ItemEx returns the given default for a key that is missing and stores it, which is
            // why the reloaded file still returns "7".
            Assert.Equal("7", prefs.ItemEx("Brand New", "7"));
            prefs.Save();

            var reloaded = new Preferences(App.PrefMgr, "Project");
            reloaded.Load(folder, App.DefaultProjectPreferencesFile, false);
            reloaded.Prefix = "Nano.FlowChart";
            Assert.Equal("0", reloaded.Item("GridLines"));
            Assert.Equal(System.Drawing.Color.FromArgb(255, 1, 2, 3), reloaded.GetColor("Ruler.BackColor"));
            System.Drawing.Font font = reloaded.Font("Ruler.Font");
            Assert.Equal(12f, font.Size);
            Assert.True(font.Bold);
            Assert.Equal("7", reloaded.Item("Brand New"));
            // Assert.Throws wants exactly System.Exception, so an unknown key must raise that type
            // and not a subclass, both when reading and when updating.
            Assert.Throws<Exception>(() => reloaded.Item("NoSuchKey"));
            Assert.Throws<Exception>(() => reloaded.UpdateDataElement("NoSuchKey", "1"));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ABadProductConfigurationIsRefusedAsFatal()
        {
            string folder = Path.Combine(Path.GetTempPath(), "nanoCfg" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // A file whose client field is not "Nano": the product shows its error and is fatal.
            string good = File.ReadAllText(Path.Combine(App.AppPath, "Product.cfg"));
            // Replaces the first 24 characters of the shipped file with the encrypted text "None"
            // and keeps the rest unchanged.
            string other = Encryption.Encrypt("None") + good.Substring(24);
            File.WriteAllText(Path.Combine(folder, "Product.cfg"), other);
            Product bad = WithMessageBoxesClosed(() => new Product(folder));
            Assert.True(bad.FatalError);
            // A product whose configuration is refused leaves its limits at zero.
            Assert.Equal(0, bad.MaxNumberRows);

            // No file at all is fatal too.
            Product none = WithMessageBoxesClosed(() => new Product(Path.Combine(folder, "missing")));
            Assert.True(none.FatalError);
            Directory.Delete(folder, true);
        }

        public interface ITestCounterService { int Count { get; } }
        public class TestCounterService : ITestCounterService { public int Count { get { return 42; } } }
        public class TestConsumer
        {
            [ServiceDependency]
            public ITestCounterService Counter { get; set; }
            /// <summary>
            /// Has no ServiceDependency attribute, so the injector leaves it null even though a
            /// matching service is registered.
            /// </summary>
            public ITestCounterService NotMarked { get; set; }
        }

        [Fact]
        public void ServiceInjectorInjectsRegisteredServicesIntoMarkedProperties()
        {
            var service = new TestCounterService();
            // The same instance is then found through the interface it implements, both when
            // injected and when looked up directly.
            ServiceInjector.AddService(service);
            var consumer = ServiceInjector.Create<TestConsumer>();
            Assert.Same(service, consumer.Counter);
            Assert.Null(consumer.NotMarked);
            Assert.Same(service, ServiceInjector.GetService<ITestCounterService>());
        }

        /// <summary>Runs an action that shows modal message boxes, closing each as it appears.</summary>
        internal static T WithMessageBoxesClosed<T>(Func<T> action)
        {
            // A Windows Forms timer ticks through the message loop, and a modal box runs its own
            // loop, so ticks still fire while the action is blocked inside the box.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // Walks backwards because closing a form removes it from OpenForms and would shift
                // the indices still to be visited.
                for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                {
                    Form f = Application.OpenForms[i];
                    // Only modal forms are closed, so any ordinary windows other tests keep open
                    // survive.
                    if (f.Modal) { f.DialogResult = DialogResult.OK; f.Close(); }
                }
            };
            timer.Start();
            // The timer is stopped and disposed even when the action throws, so it cannot go on
            // closing dialogs in later tests.
            try { return action(); }
            finally { timer.Stop(); timer.Dispose(); }
        }
    }
}
