using System;
using Xunit;

namespace Valnezo.Tests
{
    public class ConfigurationTests
    {
        private class Probe : Configuration
        {
            public Probe(string component) : base(component) { }
        }

        [Fact]
        public void FirstReadStoresTheDefault()
        {
            var probe = new Probe("Tests\\" + Guid.NewGuid().ToString("N"));
            Assert.Equal(7, probe.GetInt("Copies", 7));
            Assert.Equal(7, probe.GetInt("Copies", 3));
            Assert.True(probe.GetBool("Enabled", true));
            Assert.True(probe.GetBool("Enabled", false));
        }
    }
}
