using AxSoldeTia;
using System.Windows.Forms;
using Xunit;

namespace SGTSC.Tests
{
    public class SoldeTiaTests
    {
        // The round-to-round compare calls DiffPdf on the wrapper; with no control attached (no COM here)
        // the wrapper must refuse the call instead of calling into COM.
        [Fact]
        public void DiffPdfWithoutAttachedControlIsRefused()
        {
            var diff = new AxLorrerenDiffPDF();
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => diff.DiffPdf("a.pdf", "b.pdf"));
        }
    }
}
