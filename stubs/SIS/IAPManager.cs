// Stand-in for Simple IAP System's IAPManager (namespace SIS, as customised by the game): there
// is no store, so every purchase answers unpaid and purchaseSucceededEvent is never raised by a
// purchase. Only a test's own call to SimulatePaidForTest raises it.
using System;

namespace SIS
{
    public sealed class IAPManager
    {
        private static readonly IAPManager instance = new IAPManager();

        /// <summary>Raised with the product id when a purchase is paid.</summary>
        public static event Action<string> purchaseSucceededEvent;

        private IAPManager()
        {
        }

        public static IAPManager GetInstance()
        {
            return instance;
        }

        /// <summary>Store set-up after the game loaded its sku list; the stand-in store has nothing to set up.</summary>
        public void InitSku()
        {
            Console.WriteLine("[IAP] billing ready (stand-in: purchases answer unpaid)");
        }

        public static void PurchaseProduct(string productId)
        {
            Console.WriteLine("[IAP] purchase " + productId + ": failed (unpaid)");
        }

        /// <summary>Test hook: acts as if the store reported productId as paid.</summary>
        public static void SimulatePaidForTest(string productId)
        {
            Console.WriteLine("[IAP] purchase " + productId + ": paid (test)");
            purchaseSucceededEvent?.Invoke(productId);
        }
    }
}
