using System.Collections.Generic;
using System.Linq;
using Belvevik.RegulHartComm.Dtm.Infrastructure;
using Fdt.Dtm.CommonComponent.Infrastructure;
using Hart;
using Xunit;

namespace Belvevik.RegulHartComm.Dtm.Tests
{
    /// <summary>
    /// The parts that the DTM hands on to the frame, as their FDT interfaces.
    /// </summary>
    public class InfrastructureTests
    {
        private readonly RegulHartCommDtm _dtm = new RegulHartCommDtm(new DtmComponent(), new List<HartDevice>());

        [Fact]
        public void DtmListsItsUiFunctions()
        {
            Assert.Equal(new[] { 11, 12 }, _dtm.Functions.Select(function => function.FunctionId));
            Assert.All(_dtm.Functions, function => Assert.False(function.Hidden));
        }
    }
}
