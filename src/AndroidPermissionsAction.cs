/*
 * What the permission checker does after a permission request result.
 */
public enum AndroidPermissionsAction
{
    None,
    Repeat,
    ShowInstructions,
    AccessGranted
}
