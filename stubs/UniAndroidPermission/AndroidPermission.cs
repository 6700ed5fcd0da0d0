/* Stand-in for the permission plugin's list of Android permissions (the names after "android.permission."). */
public enum AndroidPermission
{
    WRITE_EXTERNAL_STORAGE,
    READ_EXTERNAL_STORAGE,
    GET_ACCOUNTS,
    ACCESS_COARSE_LOCATION,
    ACCESS_FINE_LOCATION
}
