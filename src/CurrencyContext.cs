/*
 * Whether a currency change comes from an in-app purchase (it decides how urgently the save is sent).
 */
public enum CurrencyContext
{
    NoIAP,
    IAP
}
