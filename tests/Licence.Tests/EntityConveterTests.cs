using System;
using TellaVan.DataS;
using Xunit;

namespace Licence.Tests
{
    public class EntityConveterTests
    {
        public class Source { public string CustId { get; set; } public string Count { get; set; } }
        public class Target { public string CustId; public int Count; }

        [Fact]
        public void MemberThatCannotBeCopiedFailsTheConversion()
        {
            Assert.Throws<ArgumentException>(() => EntityConveter.Convert<Source, Target>(new Source { CustId = "cust-1", Count = "3" }));
        }
    }
}
