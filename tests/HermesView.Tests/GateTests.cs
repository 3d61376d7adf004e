/*
 * Checks that OKelly's gate setters store the result of applying their settings in ErrorCode: with
 * a failure injected at HermesApplySettings, the three calls report -6, then 0, then -5.
 */
using System;
using Xunit;

namespace HermesView.Tests
{
    public class GateTests
    {
        [Fact]
        public void AFailedApplyOfAGateSettingIsReported()
        {
            var ok = new OKelly();
            try
            {
                Environment.SetEnvironmentVariable("HERMES_STUB_ERROR", "-6");
                Environment.SetEnvironmentVariable("HERMES_STUB_ERROR_AT", "HermesApplySettings");
                ok.UpdateGateSettings(false, 10, 20);
                Assert.Equal(-6, ok.ErrorCode);
                ok.SetDualGate(true, 0, 10, 10, 100);
                Assert.Equal(0, ok.ErrorCode);
                Environment.SetEnvironmentVariable("HERMES_STUB_ERROR", "-5");
                ok.SetTripleGate(true, 0, 10, 10, 10, 100, 100);
                Assert.Equal(-5, ok.ErrorCode);
            }
            finally
            {
                // The variables are process-wide, so clearing them here keeps the injected failure
                // out of the tests that follow.
                Environment.SetEnvironmentVariable("HERMES_STUB_ERROR", null);
                Environment.SetEnvironmentVariable("HERMES_STUB_ERROR_AT", null);
            }
        }
    }
}
