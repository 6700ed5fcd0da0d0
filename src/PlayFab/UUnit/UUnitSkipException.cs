using System;
namespace PlayFab.UUnit
{
    /// <summary>
    /// Throw this exception in the test case if you want to skip it.
    /// This is not an error; it will not cause the entire test case to fail.
    /// </summary>
    public class UUnitSkipException : Exception
    {
    }
}
