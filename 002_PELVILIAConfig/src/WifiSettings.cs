/*
 * Keeps one shared port number, reached only through Instance because the constructor is private.
 */
namespace PELVILIA.Config
{
    public sealed class WifiSettings
    {
        #region public variable define
        public int port;
        #endregion
        #region constructor/destructor
        private WifiSettings()
        {
        }
        #endregion
        #region property
        public static WifiSettings Instance
        {
            get
            {
                return SingletonHolder.Instance;
            }
        }
        #endregion
        #region private/protected method
        /// <summary>
        /// singleton
        /// </summary>
        private class SingletonHolder
        {
            /// <summary>
            /// Created once by the runtime. port is 0 until something assigns it.
            /// </summary>
            internal static readonly WifiSettings Instance = new WifiSettings();
        }
        #endregion
    }
}
