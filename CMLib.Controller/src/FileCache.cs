/*
 * Caches file contents fetched through the controller, keyed by file name. Each name is requested
 * again only until one request succeeds.
 */
using System.Collections.Generic;

namespace CMLib
{
    public class FileCache
    {
        #region Fields

        private CMController _controller;
        private Dictionary<string, string> _cache = new Dictionary<string, string>();

        #endregion

        #region Constructor

        public FileCache(CMController controller)
        {
            _controller = controller;
        }

        #endregion

        #region Property Get

        public string this[string fileName]
        {
            get
            {
                if (_cache.ContainsKey(fileName))
                    return _cache[fileName];

                string response;
                // A failed request returns an empty string and is not stored, so the next lookup
                // tries again.
                if (!_controller.GetRequest(fileName, null, out response))
                    return "";

                _cache.Add(fileName, response);
                return response;
            }
        }

        #endregion
    }
}
