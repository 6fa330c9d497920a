// Stand-in for the EFTPOS terminal's ActiveX control (a device that can't be had here), with only
// the members that EvmeFen.Eftpos.Eftpos uses. Like the control, its calls return at once and the
// answer arrives later on the control's message loop.
using System;
using System.Windows.Forms;

namespace AxCSDEFTLib
{
    public delegate void _DCsdEftEvents_PrintReceiptEventEventHandler(object sender, _DCsdEftEvents_PrintReceiptEventEvent e);

    public class _DCsdEftEvents_PrintReceiptEventEvent
    {
        public string receiptType;

        public _DCsdEftEvents_PrintReceiptEventEvent(string receiptType)
        {
            this.receiptType = receiptType;
        }
    }

    public class AxCsdEft : Control
    {
        private bool mLastSuccess;
        private string mLastResponseCode = "NT";
        private string mLastResponseText = "NO TRANSACTION YET";

        public event EventHandler TransactionEvent;
        public event EventHandler GetLastTransactionEvent;
        public event _DCsdEftEvents_PrintReceiptEventEventHandler PrintReceiptEvent;

        public string DialogType { get; set; }
        public string PosProductId { get; set; }
        public string PosVendor { get; set; }
        public string PosVersion { get; set; }
        public decimal AmtPurchase { get; set; }
        public decimal AmtCash { get; set; }
        public bool EnableTopmost { get; set; }
        public bool EnableTip { get; set; }
        public string TxnRef { get; set; }
        public string TxnType { get; set; }
        public bool Success { get; private set; }
        public string ResponseCode { get; private set; }
        public string ResponseText { get; private set; }
        public string Receipt { get; private set; }

        public void DoTransaction()
        {
            decimal total = AmtPurchase + AmtCash;
            // This stub approves any positive total on its own; the real control leaves approval
            // to the terminal.
            bool approved = total > 0;
            string code = approved ? "00" : "13";
            string text = approved ? "APPROVED" : "DECLINED: INVALID AMOUNT";
            string receipt = string.Format("{0} {1}\r\nREF {2}\r\nPURCHASE {3:0.00}\r\nCASH OUT {4:0.00}\r\nTOTAL {5:0.00}\r\n{6} {7}",
                PosProductId, PosVersion, TxnRef, AmtPurchase, AmtCash, total, code, text);

            BeginInvoke(new Action(() =>
            {
                foreach (string copy in new[] { "M", "C" })
                {
                    PrintReceiptEvent?.Invoke(this, new _DCsdEftEvents_PrintReceiptEventEvent(copy));
                    Receipt = receipt;
                    PrintReceiptEvent?.Invoke(this, new _DCsdEftEvents_PrintReceiptEventEvent("R"));
                }
                mLastSuccess = approved;
                mLastResponseCode = code;
                mLastResponseText = text;
                Answer(TransactionEvent);
            }));
        }

        public void DoGetLastTransaction()
        {
            BeginInvoke(new Action(() => Answer(GetLastTransactionEvent)));
        }

        private void Answer(EventHandler answer)
        {
            Success = mLastSuccess;
            ResponseCode = mLastResponseCode;
            ResponseText = mLastResponseText;
            answer?.Invoke(this, EventArgs.Empty);
        }
    }
}
