/*
 * What SingletonCurrencyManager.ModifyCurrency does with the quantity.
 */
public enum CurrencyAction
{
    Add,
    Substract
}
