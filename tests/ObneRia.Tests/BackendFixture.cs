using System;
using System.IO;
using MvvmCross.Core;
using MvvmCross.Platform;
using ObneRia.Backend;
using ObneRia.Core;
using ObneRia.Core.Repositories;
using Xunit;

namespace ObneRia.Tests
{
    /// <summary>
    /// Starts the backend stand-in in this process on a free loopback port, points the app at it through
    /// OBNERIA_HOST_BASE_URL, keeps the app's data in a temp OBNERIA_DATA_DIR, and sets the app up the way it
    /// starts (its IoC registrations), so tests resolve the app's own services.
    /// </summary>
    public sealed class BackendFixture : IDisposable
    {
        public BackendFixture()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("OBNERIA_DATA_DIR")))
            {
                var dir = Path.Combine(Path.GetTempPath(), "obneria-tests-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                Environment.SetEnvironmentVariable("OBNERIA_DATA_DIR", dir);
            }
            Host = BackendHost.Start("http://127.0.0.1:0");
            Environment.SetEnvironmentVariable("OBNERIA_HOST_BASE_URL", Host.Url);
            MvxSimpleSetup.Initialize(new App());
            Credentials = Mvx.Resolve<IBackendCredentialRepository>();
            Credentials.AuthToken = "";
        }

        public BackendHost Host { get; }
        public IBackendCredentialRepository Credentials { get; }

        public void Dispose()
        {
            Host.Dispose();
            Environment.SetEnvironmentVariable("OBNERIA_HOST_BASE_URL", null);
        }
    }

    [CollectionDefinition("Backend", DisableParallelization = true)]
    public class BackendCollection : ICollectionFixture<BackendFixture>
    {
    }
}
