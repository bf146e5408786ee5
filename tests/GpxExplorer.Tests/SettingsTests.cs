using System;
using Calririx.GpxExplorer.Workspace;
using Calririx.Maps;
using Xunit;

namespace Calririx.GpxExplorer.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ScalarSettingsStartWithTheirDefaults()
        {
            var settings = new Settings();

            Assert.True(settings.UpdateRequired);
            Assert.Equal(NetworkMode.Offline, settings.NetworkMode);
            Assert.True(settings.RoutePointsMultipleSelectionMode);
            Assert.True(settings.TrackPointsMultipleSelectionMode);
            Assert.True(settings.AutoCheckForNewVersion);
            Assert.True(settings.AskBeforeCheckForNewVersion);
            Assert.InRange(settings.LastCheckForNewVersion, DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.False(settings.Language.IsValid);
        }
    }
}
