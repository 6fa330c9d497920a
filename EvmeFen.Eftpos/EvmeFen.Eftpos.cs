/*
 * Wraps an ActiveX payment-terminal control so that callers can run purchases and query the last
 * transaction through plain .NET events. The constructor creates the control, wires its callbacks
 * and sets the POS identity. Results are read from the control's Success, ResponseCode and
 * ResponseText properties at the moment each callback fires. Receipt callbacks build one growing
 * text buffer, adding a header for each receipt type and the body when an 'R' arrives.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace EvmeFen.Eftpos
{
    public class Eftpos
    {
        #region Delegates

        public delegate void EftposTransactionEvent(Boolean success, String responseCode, String responseText);

        /// <summary>
        /// The handler receives the whole accumulated buffer, not only the newest receipt.
        /// </summary>
        public delegate void EftposReceiptEvent(String receiptText);

        public delegate void EftposGetLastTransactionEvent(Boolean success, String responseCode, String responseText);

        #endregion

        #region Private Members

        private AxCSDEFTLib.AxCsdEft mPcEftpos;
        /// <summary>
        /// Starts null and is only ever appended to inside the class, so the ReceiptText setter is
        /// the only way to reset it between sales; appending to null in C# yields just the appended
        /// text.
        /// </summary>
        private String mReceipts;
        
        #endregion
        
        #region Public Events

        public event EftposTransactionEvent EftposTransactionCompleteEvent;
        
        public event EftposReceiptEvent EftposReceiptReadyEvent;

        public event EftposGetLastTransactionEvent EftposGetLastTransactionResultsEvent;

        #endregion

        #region Public Properties

        public String ReceiptText
        {
            get
            {
                return mReceipts;
            }
            set
            {
                mReceipts = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Handlers are attached before CreateControl so that no callback is missed, and the
        /// properties are set once the control exists. A null argument makes Take throw
        /// ArgumentNullException.
        /// </summary>
        public Eftpos(String productName, String productVendor, String productVersion)
        {
            mPcEftpos = new AxCSDEFTLib.AxCsdEft();
            mPcEftpos.TransactionEvent += new EventHandler(axCsdEft_TransactionEvent);
            mPcEftpos.PrintReceiptEvent += new AxCSDEFTLib._DCsdEftEvents_PrintReceiptEventEventHandler(axCsdEft_PrintReceiptEvent);
            mPcEftpos.GetLastTransactionEvent += new EventHandler(axCsdEft_GetLastTransactionEvent);

            mPcEftpos.CreateControl();

            mPcEftpos.DialogType = "touchscreen";
            // Each value is cut to at most its limit, so a 13-character name such as
            // "MyPointOfSale" becomes "MyPointOfS"; shorter values pass through unchanged.
            mPcEftpos.PosProductId = new String(productName.Take(10).ToArray());
            mPcEftpos.PosVendor = new String(productVendor.Take(32).ToArray());
            mPcEftpos.PosVersion = new String(productVersion.Take(4).ToArray());
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// The outcome is not returned here; it comes back through EftposTransactionCompleteEvent
        /// when the control raises TransactionEvent.
        /// </summary>
        public void DoTransaction(decimal purchaseAmount, decimal cashOutAmount)
        {
            mPcEftpos.AmtPurchase = purchaseAmount;  // Purchase amount in dollars
            mPcEftpos.AmtCash = cashOutAmount;  // Cash amount in dollars
            mPcEftpos.EnableTopmost = true;  // show gauge always on topmost
            mPcEftpos.EnableTip = false;  // disable entering a tip amount
            // The reference has millisecond resolution: 14:05:09.123 on 3 Feb 2024 gives
            // "240203140509123", so each purchase gets its own reference.
            mPcEftpos.TxnRef = DateTime.Now.ToString("yyMMddHHmmssfff");
            mPcEftpos.TxnType = "P";  // Purchase

            mPcEftpos.DoTransaction();
        }

        /// <summary>
        /// The result comes back through EftposGetLastTransactionResultsEvent rather than as a
        /// return value.
        /// </summary>
        public void DoGetLastTransaction()
        {
            mPcEftpos.DoGetLastTransaction();
        }
        
        #endregion

        #region Event Handlers

        /// <summary>
        /// Does nothing when no one has subscribed, but the control's result properties stay
        /// readable.
        /// </summary>
        private void axCsdEft_TransactionEvent(object sender, EventArgs e)
        {
            if (EftposTransactionCompleteEvent != null)
            {
                EftposTransactionCompleteEvent(mPcEftpos.Success, mPcEftpos.ResponseCode, mPcEftpos.ResponseText);
            }
        }

        private void axCsdEft_PrintReceiptEvent(object sender, AxCSDEFTLib._DCsdEftEvents_PrintReceiptEventEvent e)
        {
            // An empty type string is ignored, and only its first character chooses the case.
            if (e.receiptType.Length < 1) return;

            switch (e.receiptType[0])
            {
                // 'R' marks the receipt body: it is appended with a line break and the full buffer
                // is raised. For example, 'C' followed by 'R' delivers "Customer Receipt\r\n" +
                // body + "\r\n".
                case 'R':
                    {
                        mReceipts = mReceipts + mPcEftpos.Receipt + "\r\n";
                        if (EftposReceiptReadyEvent != null)
                        {
                            EftposReceiptReadyEvent(mReceipts);
                        }
                        break;
                    }
                case 'C':
                    {
                        mReceipts += "Customer Receipt\r\n";
                        break;
                    }
                case 'M':
                    {
                        mReceipts += "Merchant Receipt\r\n";
                        break;
                    }
                case 'S':
                    {
                        mReceipts += "Settlement Receipt\r\n";
                        break;
                    }
                case 'L':
                    {
                        mReceipts += "Logon Receipt\r\n";
                        break;
                    }
                case 'A':
                    {
                        mReceipts += "Audit Receipt\r\n";
                        break;
                    }
                // Unrecognised letters still add a header, so a body that follows is labelled.
                default:
                    {
                        mReceipts += "Unknown Receipt\r\n";
                        break;
                    }
            }
        }

        /// <summary>
        /// Follows the same pattern as the transaction handler, but reports through the
        /// last-transaction event.
        /// </summary>
        private void axCsdEft_GetLastTransactionEvent(object sender, EventArgs e)
        {
            if (EftposGetLastTransactionResultsEvent != null)
            {
                EftposGetLastTransactionResultsEvent(mPcEftpos.Success, mPcEftpos.ResponseCode, mPcEftpos.ResponseText);
            }
        }

        #endregion
    }
}
