/*
 * Captures console output while DIFxPrecursor.Main runs with "/q", then expects exit code 1 and a
 * printed exception.
 */
using System;
using System.IO;
using Norremex.Cydatra;
using Xunit;

namespace Norremex.Tests
{
    public class DIFxPrecursorTests
    {
        [Fact]
        public void MainReturnsOneAndPrintsTheExceptionWhenTheInstallerCannotStart()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            int code;
            try
            {
                code = DIFxPrecursor.Main(new[] { "/q" });
            }
            finally
            {
                // Restoring in finally keeps later tests writing to the real console even if Main
                // throws.
                Console.SetOut(console);
            }

            Assert.Equal(1, code);
            // The marker uses a full-width colon, so an ASCII colon would not match.
            Assert.Contains("Exception：", output.ToString());
        }
    }
}
