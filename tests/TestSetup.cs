using Branonor.ElsaLix.Common;
using NUnit.Framework;

/// <summary>
/// Runs before every fixture: reads the connection string while app.config is still the configuration (on Mono, a
/// fixture that touches System.Web replaces the configuration system of the test process)
/// </summary>
[SetUpFixture]
public class TestSetup
{
    [OneTimeSetUp]
    public void ReadConnectionString()
    {
        Configuration.GetConnectionStringSetting();
    }
}
