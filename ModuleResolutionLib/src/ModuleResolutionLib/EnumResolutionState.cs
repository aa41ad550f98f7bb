/*
 * Lists the states a module can hold during stack resolution; UNDETERMINED_MATCH is the starting
 * state and the only one counted as unresolved.
 */
namespace ModuleResolutionLib
{
    public enum EnumResolutionState
    {
        UNDETERMINED_MATCH,
        MATCHED_WITH,
        CLONE_FROM,
        CLONE_TO,
        CONFIGURE_LIKE_ANOTHER_FROM,
        CONFIGURE_LIKE_ANOTHER_FROM_INSTEAD_OF_CLONE_FROM,
        CONFIGURE_LIKE_ANOTHER_TO,
        ADD,
        NOT_PRESENT
    }
}
