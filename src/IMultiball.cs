/*
 * A power-up that can fill the field with fake balls (multiball variants of its shots).
 */
public interface IMultiball
{
    void ExecuteTheMultiball();
}
