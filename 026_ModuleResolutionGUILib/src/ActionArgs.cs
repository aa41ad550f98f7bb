namespace ModuleResolutionGUILib
{
    /// <summary>
    /// ActionArgs carries whether a row now has an action selected.
    /// </summary>
    public delegate void ActionArgsEventHandler(object sender, ActionArgs e);
}
