// Stand-in for the app store's in-app purchases: the products and their prices. Every purchase
// answers unpaid and a restore finds nothing, unless a test's own call has set a product paid.
using System.Collections.Generic;
using System.Linq;

public static class Store
{
    static readonly Dictionary<string, string> Prices = new Dictionary<string, string>
    {
        { "coins1", "$0.99" }, { "coins2", "$2.99" }, { "coins3", "$9.99" }, { "coins4", "$19.99" },
        { "doubler", "$2.99" }, { "propack", "$4.99" },
    };

    /// <summary>Products a test has set paid. Nothing else adds to it.</summary>
    public static readonly HashSet<string> Paid = new HashSet<string>();

    public static string Price(string product)
    {
        return Prices.TryGetValue(product, out string price) ? price : "";
    }

    /// <summary>True only when the purchase was paid.</summary>
    public static bool Purchase(string product)
    {
        System.Console.WriteLine("[store] purchase " + product + ": " + (Paid.Contains(product) ? "paid" : "not paid"));
        return Paid.Contains(product);
    }

    /// <summary>The paid products that last: the doubler and the pro pack.</summary>
    public static string[] Restore()
    {
        return Paid.Where(p => p == "doubler" || p == "propack").ToArray();
    }
}
