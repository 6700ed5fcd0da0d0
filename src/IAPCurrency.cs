/*
 * Describes a purchasable pack of an in-game currency, reads its amounts from a key-to-int
 * dictionary, and checks whether a pack covers a requested amount.
 */
using System.Collections.Generic;


public class IAPCurrency : IAPInfo
{
    //Properties
    public Currency Currency { get; set; }
    public int Units { get; set; }
    public int UnitsFree { get; set; }
    public int GemsPrice { get; set; }
    public int TotalUnits { get { return Units + UnitsFree; } }

    //Methods
    public IAPCurrency(string productIdIOS, string productIdAndroid, IAPDelegate iapDelegate, Currency currency, Dictionary<string, int> data) : base(productIdIOS, productIdAndroid, iapDelegate)
    {
        Currency = currency;
        // The keys "units", "unitsFree" and "price" are optional; a missing key leaves its
        // property at 0. A null data dictionary throws.
        if(data.ContainsKey("units"))
        {
            Units = data["units"];
        }
        if (data.ContainsKey("unitsFree"))
        {
            UnitsFree = data["unitsFree"];
        }
        if (data.ContainsKey("price"))
        {
            GemsPrice = data["price"];
        }
        
    }

    public bool InRange(Currency _currency, int units)
    {
        // Example: Units 100 and UnitsFree 20 give TotalUnits 120, which covers a request of 100
        // in the same currency but not one of 150.
        return Currency == _currency && TotalUnits >= units;
    }

    public override string ToString()
    {
        return base.ToString() + "\r\n" +
            "Currency: " + Currency + "\r\n" +
            "Units: " + Units + "\r\n" +
            "Units Free: " + UnitsFree + "\r\n" +
            "Total Units: " + TotalUnits + "\r\n";
    }
}
