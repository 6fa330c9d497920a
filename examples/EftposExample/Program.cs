/*
 * Runs one purchase with cash-out through Eftpos from the command line and prints each receipt and
 * result. Handlers are attached before DoTransaction. The completion handler prints its outcome
 * and then asks for the last transaction. That handler prints its result and calls
 * Application.Exit, ending the message loop that Application.Run keeps turning.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace EftposExample
{
    // Usage: EftposExample.exe PURCHASE CASHOUT, for example 12.50 20.00
    public static class Program
    {
        public static void Main(string[] args)
        {
            var eftpos = new EvmeFen.Eftpos.Eftpos("EftposExample", "EvmeFen", "1.0");
            eftpos.EftposReceiptReadyEvent += text => Console.WriteLine("Receipt ready:\n" + text);
            eftpos.EftposTransactionCompleteEvent += (success, code, text) =>
            {
                Console.WriteLine("Transaction complete: success={0} code={1} text={2}", success, code, text);
                eftpos.DoGetLastTransaction();
            };
            eftpos.EftposGetLastTransactionResultsEvent += (success, code, text) =>
            {
                Console.WriteLine("Last transaction: success={0} code={1} text={2}", success, code, text);
                Application.Exit();
            };
            // Invariant culture makes "12.50" parse the same whatever the machine's decimal
            // separator.
            eftpos.DoTransaction(decimal.Parse(args[0], CultureInfo.InvariantCulture), decimal.Parse(args[1], CultureInfo.InvariantCulture));
            Application.Run();
        }
    }
}
