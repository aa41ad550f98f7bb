namespace GalteLin
{
    /**
     *  The abstract base class for JSON-formatted resource data structures used by the Ingestion API (eg the properties supplied to a Device or Site class)
     */
    public abstract class IResource
    {
        /// <summary>
        /// Has no members, so it only marks a type as a resource that an Action can carry.
        /// </summary>
        protected IResource ()
        {
        }
    }
}
