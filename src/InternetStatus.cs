/*
 * The state of the connectivity check; Unknown (the default) until the first check runs.
 */
public enum InternetStatus
{
    Unknown,
    Checking,
    Online,
    Offline
}
