namespace ZenreNex
{
    /// <summary>
    /// The product lines; the value is the application id (database, pid, index of App.isUpdateComplete).
    /// </summary>
    public enum ApplicationType
    {
        VRF = 0,
        REFRIGERATION = 1
    }
}
