namespace ObneRia.Core.HelperClasses
{
    /// <summary>
    /// NotSet comes first, so a new or default value means not yet checked.
    /// </summary>
    public enum FormStatus
    {
        NotSet,
        Valid,
        Invalid
    }
}
