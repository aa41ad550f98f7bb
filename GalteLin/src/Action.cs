using Newtonsoft.Json.Linq;

namespace GalteLin
{
    /**
     * Pairs an action type with the resource it applies to
     */
    public class Action
    {
        /// <summary>
        /// Both fields are public and unchecked, so an Action may hold a null type or resource.
        /// </summary>
        public string type;
        public IResource resource;

        public Action ()
        {
        }
    }
}
