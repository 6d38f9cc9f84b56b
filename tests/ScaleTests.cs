/*
 * Runs the same xUnit theories against ER_JR_Test's Sender and FendaTec's COMReceiver, both
 * talking to a python3 scale.py simulator on a temporary port path. Each test class shares one
 * simulator process from its class fixture; result slots 0 to 2 hold values and slot 3 holds an
 * error code.
 */
using System;
using System.Diagnostics;
using System.IO;
using ER_JR_Test;
using FendaTec;
using Xunit;

namespace ScaleTests
{
    public class ScaleFixture : IDisposable
    {
        /// <summary>
        /// A fresh GUID makes the path unique for each fixture, so the two fixtures never share a
        /// port.
        /// </summary>
        public readonly string PortName = Path.Combine(Path.GetTempPath(), "scale-" + Guid.NewGuid().ToString("N"));
        private readonly Process scale;

        public ScaleFixture() : this("1.250 120.40")
        {
        }

        protected ScaleFixture(string scaleArguments)
        {
            scale = Process.Start(new ProcessStartInfo("python3", "scale.py " + PortName + " " + scaleArguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
            });
            // Blocks until the simulator prints its first line, so no test runs before the script
            // has started.
            scale.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            scale.Kill();
            // Deleting a missing file does not throw, so this also works if the script never
            // created the path.
            File.Delete(PortName);
        }
    }

    public class ShortAnswerScaleFixture : ScaleFixture
    {
        public ShortAnswerScaleFixture() : base("1.250 120.40 10")
        {
        }
    }

    // ER_JR_Test's Sender and FendaTec's COMReceiver, one scale port for both, one test at a time
    public class GetDataTests : IClassFixture<ScaleFixture>
    {
        private readonly string port;

        public GetDataTests(ScaleFixture scale)
        {
            port = scale.PortName;
        }

        internal static string[] GetData(string part, string portName, bool mode)
        {
            // Picks the implementation by name; any name other than ER_JR_Test goes to a new
            // COMReceiver.
            return part == "ER_JR_Test" ? Sender.GetData(portName, mode) : new COMReceiver().GetData(portName, mode);
        }

        [Theory, InlineData("ER_JR_Test"), InlineData("FendaTec")]
        public void WeightOnly(string part)
        {
            var data = GetData(part, port, true);
            Assert.Equal("1.250", data[1]);
            Assert.Null(data[3]);
        }

        [Theory, InlineData("ER_JR_Test"), InlineData("FendaTec")]
        public void PriceWeightAndCost(string part)
        {
            // The cost slot follows from the simulator's figures: 120.40 times 1.250 is 150.50.
            Assert.Equal(new[] { "120.40", "1.250", "150.50", null }, GetData(part, port, false));
        }

        [Theory, InlineData("ER_JR_Test"), InlineData("FendaTec")]
        public void PortThatCannotOpen(string part)
        {
            // Appending .none names a path nothing serves, which both implementations must report
            // as #100.
            Assert.Equal("#100", GetData(part, port + ".none", true)[3]);
        }
    }

    public class ShortAnswerTests : IClassFixture<ShortAnswerScaleFixture>
    {
        private readonly string port;

        public ShortAnswerTests(ShortAnswerScaleFixture scale)
        {
            port = scale.PortName;
        }

        [Theory, InlineData("ER_JR_Test", true), InlineData("ER_JR_Test", false), InlineData("FendaTec", true), InlineData("FendaTec", false)]
        public void AcknowledgedButAnswerTooShort(string part, bool mode)
        {
            Assert.Equal("#105", GetDataTests.GetData(part, port, mode)[3]);
        }
    }
}
