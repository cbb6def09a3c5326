namespace ObneRia.Core.HelperClasses
{
    /// <summary>
    /// NotSet comes first, so a new or default value means not yet checked.
    /// </summary>
    public enum FormStatus
    {
        NotSet,
        Valid,
        Invalid,
        // The names the Droid views switch on, joined to the values the view models set.
        NONE = NotSet,
        Normal = NotSet,
        InProgress = NotSet,
        VALID = Valid,
        Success = Valid,
        INVALID = Invalid,
        Error = Invalid,
        TYPING
    }
}
