/*
 * Tests Eftpos on the test thread, and xUnit builds a new instance, with a fresh mEftpos and no
 * handlers, for every test. Each test attaches handlers, starts a call and then waits in PumpUntil
 * until its condition holds. PumpUntil processes window messages so that answers queued on the
 * thread can be raised.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Xunit;

namespace Security.Tests
{
    public class EftposTests
    {
        private readonly EvmeFen.Eftpos.Eftpos mEftpos = new EvmeFen.Eftpos.Eftpos("ProductName12", "EvmeFen", "1.2.3");

        /// <summary>
        /// After ten seconds it stops waiting, and the final assertion then fails the test instead
        /// of letting it hang.
        /// </summary>
        private static void PumpUntil(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed < TimeSpan.FromSeconds(10))
            {
                Application.DoEvents();
            }
            Assert.True(done());
        }

        [Fact]
        public void PurchaseWithCashOutReportsSuccessAndCode()
        {
            string code = null;
            bool success = false;
            mEftpos.EftposTransactionCompleteEvent += (s, c, t) => { success = s; code = c; };
            mEftpos.DoTransaction(12.50m, 20.00m);
            PumpUntil(() => code != null);
            Assert.True(success);
            Assert.Equal("00", code);
        }

        [Fact]
        public void ReceiptsArriveWithEachHeaderBeforeItsBodyAndTheCutIdentity()
        {
            string ready = null;
            mEftpos.EftposReceiptReadyEvent += text => ready = text;
            mEftpos.DoTransaction(12.50m, 20.00m);
            PumpUntil(() => ready != null && ready.Contains("Customer Receipt"));
            Assert.Equal(mEftpos.ReceiptText, ready);
            // Both copies are expected in one text, merchant first, with the product name cut to
            // "ProductNam" and the version to "1.2.".
            string[] copies = ready.Split(new[] { "Customer Receipt\r\n" }, StringSplitOptions.None);
            Assert.StartsWith("Merchant Receipt\r\nProductNam 1.2.\r\n", copies[0]);
            Assert.StartsWith("ProductNam 1.2.\r\n", copies[1]);
        }

        [Fact]
        public void PurchasesOneAfterAnotherGetTheirOwnReference()
        {
            int completed = 0;
            mEftpos.EftposTransactionCompleteEvent += (s, c, t) => completed++;
            mEftpos.DoTransaction(12.50m, 0m);
            PumpUntil(() => completed == 1);
            System.Threading.Thread.Sleep(5);
            mEftpos.DoTransaction(7.00m, 0m);
            PumpUntil(() => completed == 2);
            // ReceiptText holds both purchases with two copies each, so refs[1] and refs[3] are
            // the first copy of each purchase.
            string[] refs = mEftpos.ReceiptText.Split(new[] { "REF " }, StringSplitOptions.None);
            Assert.NotEqual(refs[1].Split('\r')[0], refs[3].Split('\r')[0]);
        }

        [Fact]
        public void LastTransactionReportsThePurchase()
        {
            string code = null;
            mEftpos.EftposTransactionCompleteEvent += (s, c, t) => mEftpos.DoGetLastTransaction();
            mEftpos.EftposGetLastTransactionResultsEvent += (s, c, t) => code = c;
            // A zero total is expected to be declined with code 13, which the last-transaction
            // query must then report.
            mEftpos.DoTransaction(0m, 0m);
            PumpUntil(() => code != null);
            Assert.Equal("13", code);
        }
    }
}
