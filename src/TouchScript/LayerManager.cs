using UnityEngine;
using TouchScript.Core;

namespace TouchScript
{
    /// <summary>
    /// Handles <see cref="TouchLayer">touch layers</see> and coordinates hit tests on touches for them.
    /// </summary>
    [HelpURL("http://touchscript.github.io/docs/html/T_TouchScript_LayerManager.htm")]
    public sealed class LayerManager : MonoBehaviour
    {
        #region Public properties

        /// <summary>
        /// Gets a version of <see cref="ILayerManager"/> keeping all the behind-the-scenes machinery.
        /// Use this property to change fundamental project parameters.
        /// </summary>
        /// <value>The instance.</value>
        public static ILayerManager Instance
        {
            // A static access point for touch-layer settings. The actual instance is held by
            // LayerManagerInstance.
            get { return LayerManagerInstance.Instance; }
        }
        #endregion
    }

}
