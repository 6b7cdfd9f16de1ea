/*
 * Checks that UpdateInfo and Informations raise PropertyChanged with the expected names, which
 * bound views rely on to refresh.
 */
using System.Collections.Generic;
using Norremex.Voltage.Struct;
using Xunit;

namespace Norremex.Tests
{
    public class UpdateInfoTests
    {
        [Fact]
        public void ClearReturnsToInitAndTellsListeners()
        {
            UpdateInfo info = new UpdateInfo();
            info.UpdateState = UpdateState.Failed;
            info.StateText = "Update Failed";
            info.StatePercent = 47;
            List<string> changed = new List<string>();
            // The listener is attached after the setup, so only events raised by Clear are
            // recorded.
            info.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            info.Clear();

            Assert.Equal(UpdateState.Init, info.UpdateState);
            Assert.Equal("", info.StateText);
            Assert.Equal(0, info.StatePercent);
            // Clear raises one event per field, in the order UpdateState, StateText, StatePercent.
            Assert.Equal(new[] { "UpdateState", "StateText", "StatePercent" }, changed);
        }

        [Fact]
        public void NewFirmwareVersionRefreshesTheBoundFwVersion()
        {
            Informations info = new Informations();
            List<string> changed = new List<string>();
            info.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Assigning a new array raises exactly one event, named FwVersion.
            info.FwVersion = new[] { 1, 3, 1 };

            Assert.Equal(new[] { "FwVersion" }, changed);
        }
    }
}
